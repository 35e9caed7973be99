/*
 * Loads the update-system (shovel) data for all markets from the stock gateway's Shovel
 * controller. It calls IRequestProvider.GetAsync with market_id=ALL and returns only the Data
 * part, or null when the provider returns no model. Because RequestProvider also passes every
 * response to HandleError, a reply that carries an update-system code can additionally show the
 * popup built from that same model type. Exceptions are rethrown unchanged to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Helpers.AppHelpers;
using GalraVo.Models;
using GalraVo.Services.RequestProvider;

namespace GalraVo.Services.UpdateSystem
{
    public class CacheUpdateSystemService : ICacheUpdateSystemService
    {
        private readonly IRequestProvider _request;
        private readonly string _controller;

        public CacheUpdateSystemService(IRequestProvider requestProvider)
        {
            _request = requestProvider;
            _controller = StockGatewaySettings.Instance.Controllers.Shovel;
        }

        public async Task<UpdateSystemModel> GetCacheShovel()
        {
            try
            {
                // The single query parameter market_id=ALL asks for the data of every market in
                // one call.
                var parameters = new List<RequestParameter>()
                {
                    new RequestParameter("market_id", "ALL")
                };
                var viewModels = await _request.GetAsync<UpdateSystemModel>(_controller + "/get", parameters);
                return viewModels?.Data;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}

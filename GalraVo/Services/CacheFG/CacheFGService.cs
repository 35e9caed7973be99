/*
 * Fetches two reference tables, stock info and futures error codes, from the futures gateway
 * through the injected request provider, and returns the inner Table list of each response. Both
 * calls use the controller path read from FuturesGatewaySettings. Any failure is sent to
 * CrashesHelper and comes back as null rather than as an exception.
 */
using GalraVo.Configurations;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalraVo.Services.CacheFG
{
    public class CacheFGService : ICacheFGService
    {
        private readonly RequestProvider.IRequestProviderFG _request;
        private readonly string _controller;
        public CacheFGService(RequestProvider.IRequestProviderFG requestProvider)
        {
            _request = requestProvider;
            // Read once here, so later changes to the settings singleton do not affect this
            // instance.
            _controller = FuturesGatewaySettings.Instance.Controllers.Cache;
        }
        public async Task<IList<StockInfoDto>> GetListStockInfo()
        {
            try
            {
                var responseApi = await _request.GetAsync<StockInfoTable>($"{_controller}/stock_info", new List<RequestParameter>());
                // Null when the response, its Data or its Table is missing.
                return responseApi?.Data?.Table;
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return null;
        }
        public async Task<IList<ErrorCodeDto>> GetListErrorCode()
        {
            try
            {
                var responseApi = await _request.GetAsync<ErrorCodeTable>($"{_controller}/error_code", new List<RequestParameter>());
                return responseApi?.Data?.Table;
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return null;
        }
    }
}

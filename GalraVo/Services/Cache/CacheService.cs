/*
 * Reads cached gateway data through the injected request provider, under the cache controller
 * prefix taken from the settings singleton: the price order table for one stock code, and the
 * account error code table. Both methods return the reply's Data.Table, or null when the reply or
 * its Data is missing. Exceptions from the provider reach the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.Models;
using GalraVo.Models.Configurations;
using GalraVo.Models.StockGatewayModel;
using GalraVo.Services.RequestProvider;

namespace GalraVo.Services.Cache
{
    public class CacheService : ICacheService
    {
        private readonly IRequestProvider _request;
        private readonly string _controller;

        public CacheService(IRequestProvider requestProvider)
        {
            _request = requestProvider;
            _controller = StockGatewaySettings.Instance.Controllers.Cache;
        }

        public async Task<IEnumerable<CachePriceOrder>> GetCachePrice(string StockCode)
        {
            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("code", StockCode)
            };
            // The stock code travels in the "code" parameter, whereas GetAccountErrorCode writes
            // code=1 into its URL and passes no parameter list.
            var url = $"{_controller}/stock_info/ezgateway";
            var result = await _request.GetAsync<CachePriceOrderResource>(url, parameters);
            if(result?.Data == null) return default;
            return result.Data.Table;
        }

        public async Task<IEnumerable<AccountErrorCodeInfo>> GetAccountErrorCode()
        {
            var url = _controller + "/error_code/ezgateway?code=1";

            var accountErrorCodeInfos = await _request
                .GetAsync<TableModel<IEnumerable<AccountErrorCodeInfo>>>(url, null);

            return accountErrorCodeInfos?.Data?.Table;
        }
    }
}

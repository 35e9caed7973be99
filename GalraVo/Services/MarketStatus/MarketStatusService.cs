/*
 * Queries a fixed futures data endpoint for market status and deserializes the JSON reply into
 * MarketStatusModelDto. RequestServiceAsync checks network availability, clears and refills the
 * query parameters on the single reused request, then issues a GET; GetMarketStatus supplies the
 * parameter s=cdt. A non-success status returns null, while a missing network or any other
 * exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Infrastructure;
using GalraVo.Models;
using GalraVo.Models.Dto;
using Newtonsoft.Json;
using RestSharp;

namespace GalraVo.Services.MarketStatus
{
    public class MarketStatusService : IMarketStatusService
    {
        private readonly RestClient _client;
        private RestRequest _request;

        public MarketStatusService()
        {
            // The base URL is fixed at construction; only the query parameters change between
            // calls.
            _client = new RestClient("https://futures-data.example/hnx/data.ashx");
            _request = new RestRequest();
        }

        private async Task<MarketStatusModelDto> RequestServiceAsync<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            // Throws before any request is built when NetworkStateMonitor reports no network, so
            // callers see an exception rather than null.
            if (!NetworkStateMonitor.NetworkIsReady()) throw new Exception("Internet connection error");
            try
            {
                // The request object is reused, so without clearing, each call would add to the
                // previous parameters, e.g. sending s=cdt twice on the second call.
                _request.Parameters.Clear();
                if (parameters != null && parameters.Any())
                    foreach (var parameter in parameters)
                        _request.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                var responseApi = await _client.ExecuteGetTaskAsync(_request);
                if (!responseApi.IsSuccessful) return null;
                var responseObj = JsonConvert.DeserializeObject<MarketStatusModelDto>(responseApi.Content);
                return responseObj;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task<MarketStatusModelDto> GetMarketStatus()
        {
            try
            {
                var pars = new List<RequestParameter>()
                {
                    new RequestParameter("s", "cdt")
                };
                var data = await RequestServiceAsync<MarketStatusModelDto>(pars);
                return data;
            }
            catch (Exception e)
            {
                throw;
            }
        }
    }
}

/*
 * Fetches the market status text from a separate data endpoint. RequestServiceAsync checks
 * connectivity, builds a fresh GET request from the query parameters and returns the raw body. It
 * returns an empty string when the response is missing or unsuccessful. GetMarketStatusHO then
 * strips quote characters from that body.
 */
using GalraVo.Exceptions;
using GalraVo.Models;
using GalraVo.Core;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using GalraVo.Helpers;

namespace GalraVo.Infrastructure
{
    public class InfoServiceHO : IInfoServiceHO
    {
        private readonly RestClient _client;
        private RestRequest _request;

        public InfoServiceHO()
        {
            _client = new RestClient("https://eztrade.fennevo.example/hsx/data.ashx");
        }

        #region[Private Method]

        #region [Request Synchronous]

        private async Task<string> RequestServiceAsync<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            if (!NetworkStateMonitor.NetworkIsReady())
            {
                throw new NetworkErrorException("Internet connection error");
            }
            try
            {
                // A new request is built on each call, so no query values carry over from one call
                // to the next.
                _request = new RestRequest(Method.GET);
                if (parameters != null && parameters.Any())
                {
                    foreach (var parameter in parameters)
                    {
                        _request.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                    }
                }
                IRestResponse response = await _client.ExecuteGetTaskAsync(_request);
                if (response == null || !response.IsSuccessful)
                {
                    // A failed response becomes an empty string, which GetMarketStatusHO passes
                    // through unchanged.
                    return "";
                }
                return response.Content;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
        #endregion
        public async Task<string> GetMarketStatusHO()
        {
            try
            {
                var param = new List<RequestParameter>
                {
                    new RequestParameter("s", "ss_ho"),
                };
                var _marketstatus = await RequestServiceAsync<string>(param);

                // Removes every double and single quote, so a JSON string body such as "A",
                // including its quotes, becomes A.
                return _marketstatus.Replace("\"","").Replace("'","");
            }

            catch (NetworkErrorException ex)
            {
                // A missing network gives an empty string without tracking, while any other error
                // is tracked before returning empty.
                return "";
            }

            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return "";
            }
        }

    }
}

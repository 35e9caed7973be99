/*
 * Retrieves the list of chart symbols over HTTP from a fixed chart endpoint using RestSharp, and
 * returns the Table inside the JSON envelope. GetListStockChartAsync is the public entry point.
 * The private helper does the network check, builds the request and deserializes the response.
 * Both layers turn failures into null after tracking them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.RequestProvider;
using RestSharp;
using Newtonsoft.Json;

namespace GalraVo.Services.Chart
{
    public class ChartService : IChartService
    {

        public ChartService(IRequestProviderFG requestProvider)
        {
        }
        public async Task<IEnumerable<ChartObjDto>> GetListStockChartAsync()
        {
            try
            {
                var listStockChart = await RequestServiceChartAsync<JsonObject<TableObject<IEnumerable<ChartObjDto>>>>();
                if (listStockChart != null)
                {
                    // Non-null results pass straight through; the null check and the catch both
                    // end in null for the caller.
                    return listStockChart;
                }
                return null;
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return null;
        }
        #region Private
        /// <summary>
        /// Throws when the network is not ready. That throw happens outside the try, so it reaches
        /// GetListStockChartAsync, which tracks it and returns null.
        /// </summary>
        static async Task<IEnumerable<ChartObjDto>> RequestServiceChartAsync<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            if (!NetworkStateMonitor.NetworkIsReady())
            {
                throw new Exception("Internet connection error");
            }
            try
            {
                var client = new RestClient("https://chart.example/chart3api/getderivativescode");
                var request = new RestRequest();
                if (parameters != null && parameters.Any())
                {
                    foreach (var item in parameters)
                    {
                        // Each parameter becomes a query string entry by calling ToString on its
                        // value.
                        request.AddQueryParameter(item.Name, item.Value.ToString());
                    }
                }
                var response = await client.ExecuteGetTaskAsync(request);
                // A non-success status returns null without tracking any error.
                if (!response.IsSuccessful)
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<JsonObject<TableObject<IEnumerable<ChartObjDto>>>>(response.Content)
                    ?.Data?.Table;
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return null;
        }
        #endregion
    }
}

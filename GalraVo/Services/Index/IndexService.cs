/*
 * Downloads market index data as JSON from two exchange gateway URLs with RestSharp and
 * deserializes it into IndexModelExtend. GetIndexHsx and GetIndexHnx each call GetDataIndex, which
 * points the shared client at its URL and executes the one reused GET request. GetIndexAll calls
 * them in sequence, HSX first, and merges the results. GetMarketStatus reads the STAT_ControlCode
 * value from the HSX URL. Exceptions are rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models;
using Newtonsoft.Json;
using RestSharp;

namespace GalraVo.Services.Index
{
    public class IndexService : IIndexService
    {
        /// <summary>
        /// All methods share this client and request, so each call sets BaseUrl itself right before
        /// executing; _response holds whatever the most recent call received.
        /// </summary>
        private readonly RestClient _client;
        private readonly RestRequest _request;
        private IRestResponse _response;

        public IndexService()
        {
            _client = new RestClient();
            _request = new RestRequest(Method.GET);
        }

        public async Task<IndexModelExtend> GetIndexAll()
        {
            try
            {
                // Results are appended HSX first, then HNX; a gateway that returns null adds
                // nothing, so if both return null the result is an empty IndexModelExtend, not
                // null.
                var indexAll = new IndexModelExtend();

                //hose
                var hsx = await GetIndexHsx();
                if (hsx != null) indexAll.AddRange(hsx);

                //hnx
                var hnx = await GetIndexHnx();
                if (hnx != null) indexAll.AddRange(hnx);

                return indexAll;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task<IndexModelExtend> GetIndexHnx()
        {
            try
            {
                return await GetDataIndex("https://gateway.example/hnx/data.ashx?s=index");
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task<IndexModelExtend> GetIndexHsx()
        {
            try
            {
                return await GetDataIndex("https://gateway.example/hsx/data.ashx?s=index");
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task<string> GetMarketStatus()
        {
            try
            {
                // BaseUrl must be reset here because GetDataIndex may have left the shared client
                // pointing at the HNX URL.
                _client.BaseUrl = new Uri("https://gateway.example/hsx/data.ashx?s=index");
                _response = await _client.ExecuteGetTaskAsync(_request);
                if (!_response.IsSuccessful) return null;
                // The body is read as a flat string map; when the key is absent, execution falls
                // through to the final return null.
                var responseObj = JsonConvert.DeserializeObject<Dictionary<string, string>>(_response.Content);
                if (responseObj != null && responseObj.ContainsKey("STAT_ControlCode")) return responseObj["STAT_ControlCode"];
            }
            catch (Exception ex)
            {
                throw;
            }

            return null;
        }

        private async Task<IndexModelExtend> GetDataIndex(string url)
        {
            try
            {
                _client.BaseUrl = new Uri(url);
                _response = await _client.ExecuteGetTaskAsync(_request);
                // A non-success status yields null, which GetIndexAll treats as no data; transport
                // errors and JSON that cannot be deserialized surface as exceptions instead.
                if (!_response.IsSuccessful) return null;
                var responseObj = JsonConvert.DeserializeObject<IndexModelExtend>(_response.Content);
                return responseObj;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}

/*
 * Fetches price data with HTTP GET requests through RestSharp and turns the JSON replies into DTOs
 * with Newtonsoft.Json. Each public method builds its query parameters (an "s" value, plus "l" for
 * realtime quotes) and hands them to one of three private helpers, which differ only in the type
 * they deserialize to. All helpers share one client, one reusable RestRequest and one field that
 * keeps the last response. A missing network or any exception ends up as a null result from the
 * public methods, while a non-success HTTP reply already comes back as null from the helper.
 */
using GalraVo.Infrastructure;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Models.Dto.LivePriceModel;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GalraVo.Services.Price
{
    public class PriceServices : IPriceService
    {
        /// <summary>
        /// Every request goes to this base address, and calls differ only in their query string.
        /// </summary>
        private readonly RestClient _client;
        /// <summary>
        /// One request object is reused by every call, so its parameters are reset at the start of
        /// each helper.
        /// </summary>
        private RestRequest _request;
        /// <summary>
        /// Overwritten by each call, so it only ever holds the latest reply.
        /// </summary>
        private IRestResponse _response;

        public PriceServices()
        {
            _client = new RestClient("https://prices.example/hnx/data.ashx/");
            _request = new RestRequest();
        }

        async Task<BasketDSDto> RequestServiceAsync<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            // Fails before touching the request. The public methods catch this exception and
            // return null.
            if (!NetworkStateMonitor.NetworkIsReady())
            {
                throw new Exception("Internet connection error");
            }

            try
            {
                // Without this reset, parameters from an earlier call would pile up; two
                // GetRealtimePrice calls would send two "l" values.
                _request.Parameters.Clear();
                if (parameters != null && parameters.Any())
                {
                    foreach (var item in parameters)
                    {
                        // A null Value throws here, and the public callers turn that into a null
                        // result.
                        _request.AddQueryParameter(item.Name, item.Value.ToString());
                    }
                }

                _response = await _client.ExecuteGetTaskAsync(_request);
                // An unsuccessful reply gives null instead of an exception, so callers see the
                // same null as for a failed call.
                if (!_response.IsSuccessful)
                {
                    return null;
                }

                // An empty body deserializes to null, which GetSymbolList treats like a failed
                // call.
                var result = JsonConvert.DeserializeObject<BasketDSDto>(_response.Content);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same flow as RequestServiceAsync, but the reply is read as a JSON array of
        /// CacheFuturesPriceDto.
        /// </summary>
        async Task<IEnumerable<CacheFuturesPriceDto>> RequestServiceAsync1<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            if (!NetworkStateMonitor.NetworkIsReady())
            {
                throw new Exception("Internet connection error");
            }
            try
            {
                _request.Parameters.Clear();
                if (parameters != null && parameters.Any())
                {
                    foreach (var item in parameters)
                    {
                        _request.AddQueryParameter(item.Name, item.Value.ToString());
                    }
                }
                _response = await _client.ExecuteGetTaskAsync(_request);
                if (!_response.IsSuccessful)
                {
                    return null;
                }
                var result = JsonConvert.DeserializeObject<IEnumerable<CacheFuturesPriceDto>>(_response.Content);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same flow again, reading the reply as a JSON array of FuturesPricePush.
        /// </summary>
        async Task<IEnumerable<FuturesPricePush>> RequestServiceAsync2<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            if (!NetworkStateMonitor.NetworkIsReady())
            {
                throw new Exception("Internet connection error");
            }
            _request.Parameters.Clear();
            try
            {
                if (parameters != null && parameters.Any())
                {
                    foreach (var item in parameters)
                    {
                        _request.AddQueryParameter(item.Name, item.Value.ToString());
                    }
                }

                _response = await _client.ExecuteGetTaskAsync(_request);
                if (!_response.IsSuccessful)
                {
                    return null;
                }

                var result = JsonConvert.DeserializeObject<IEnumerable<FuturesPricePush>>(_response.Content);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Has three outcomes: the first Data entry's StockCodeList when it is non-empty, "" when
        /// there is no reply, no Data entry or an empty list, and null when anything throws.
        /// </summary>
        public async Task<string> GetSymbolList()
        {
            try
            {
                var parameters = new List<RequestParameter>()
                {
                    new RequestParameter("s", "basket_ds"),
                };
                var result = await RequestServiceAsync<BasketDSDto>(parameters);
                // A reply whose Data is null makes Any() throw, so it ends in the catch and
                // returns null, not "".
                if (result != null && result.Data.Any())
                {
                    var strSymbolList = result.Data.First().StockCodeList;
                    if (!string.IsNullOrEmpty(strSymbolList))
                    {
                        return strSymbolList;
                    }
                }

                return "";
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends s=basic_ds and returns the list as parsed, or null on an unsuccessful reply or any
        /// exception.
        /// </summary>
        public async Task<IEnumerable<CacheFuturesPriceDto>> GetPriceList()
        {
            try
            {
                var parameters = new List<RequestParameter>()
                {
                    new RequestParameter("s", "basic_ds"),
                };
                var result = await RequestServiceAsync1<CacheFuturesPriceDto>(parameters);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A null or empty stockCode still sends the "l" parameter, with an empty value, rather
        /// than leaving it out.
        /// </summary>
        public async Task<IEnumerable<FuturesPricePush>> GetRealtimePrice(string stockCode)
        {
            try
            {
                var parameters = new List<RequestParameter>()
                {
                    new RequestParameter("s", "quote_ds"),
                    new RequestParameter("l", string.IsNullOrEmpty(stockCode) ? "": stockCode)
                };
                var result = await RequestServiceAsync2<IEnumerable<FuturesPriceDto>>(parameters);
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

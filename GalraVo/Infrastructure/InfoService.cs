/*
 * Fetches market index and top-realtime lists from one REST gateway over GET and deserializes each
 * JSON array into DTOs. Public methods build query parameters and call RequestServiceAsync. That
 * method checks connectivity, clears and refills the one shared _request, and executes it. It
 * returns null on a failed response, which the public methods replace with an empty list.
 * _request, _param and _response are fields, so every call overwrites the query and response of
 * the previous call.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using GalraVo.Exceptions;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Core;
using Newtonsoft.Json;
using RestSharp;
using System;
using GalraVo.Helpers;
using System.Linq;

namespace GalraVo.Infrastructure
{
    public class InfoService:IInfoService
    {
        private readonly RestClient _client;
        /// <summary>
        /// One request object is reused by every call. Its parameters are cleared before new ones
        /// are added, so earlier query values never carry over.
        /// </summary>
        private RestRequest _request;
        private IRestResponse _response;
        private List<RequestParameter> _param;

        public InfoService()
        {
            _client = new RestClient("https://gateway.fennevo.example/g5gliveprice/fennevo/");
            _request = new RestRequest(Method.GET);
        }

        #region[Top Index]
        /// <summary>
        /// Asks for the other-index list of one exchange in one language, with exchange sent as its
        /// decimal text: 2 becomes c=2. Any failure, including no network, gives an empty list
        /// instead of an exception.
        /// </summary>
        public async Task<IEnumerable<IndexDto>> GetOthersIndex(int exchange, string language)
        {
            try
            {
                _param = new List<RequestParameter>
                {
                    new RequestParameter("s", "others_index"),
                    new RequestParameter("c", exchange.ToString()),
                    new RequestParameter("language", language)
                    
                };
                return await RequestServiceAsync<IndexDto>(_param) ?? new List<IndexDto>();

            }
            catch (Exception ex)
            {
                return new List<IndexDto>();
            }
            

        }
        #endregion
        #region[Gainers]
        /// <summary>
        /// A null or empty index returns an empty list without sending any request.
        /// </summary>
        public async Task<IEnumerable<TopRealtime>> GetTopRealtimes(string INDEX, string type)
        {
            if (string.IsNullOrEmpty(INDEX))
            {
                return new List<TopRealtime>();
            }


            try
            {

                // Maps the index name to the code sent as c, ignoring case. For example,
                // "hnxindex" becomes "HNXINDEX" and then "2". Unknown names keep the default "1",
                // the same code as VNI.
                string iType = "1";
                switch (INDEX.ToUpper())
                {
                    case "VNI":
                        iType = "1";
                        break;
                    case "HNX":
                    case "HNXINDEX":
                        iType = "2";
                        break;
                    case "UPCOM":
                        iType = "3";
                        break;
                    case "VN30":
                        iType = "4";
                        break;
                    case "HNX30":
                        iType = "5";
                        break;
                    default:
                        break;
                }

                var param = new List<RequestParameter>
                {
                    new RequestParameter("s", "top_realtime"),
                    new RequestParameter("c", iType),
                    new RequestParameter("type", type),
                };
                var dataGainers = await RequestServiceAsync<TopRealtime>(param);
                return dataGainers ?? new List<TopRealtime>();

            }

            catch (Exception ex)
            {
                // Unlike GetOthersIndex, this method lets errors reach the caller, including the
                // network exception.
                throw ex;
            }
            
        }
        #endregion

        #region[Private Method]

        #region [Request Synchronous]
        private IList<T> RequestService<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            if (!NetworkStateMonitor.NetworkIsReady())
            {
                throw new NetworkErrorException("Internet connection error");
            }
            _request.Parameters.Clear();

            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    _request.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                }
            }

            _response = _client.Execute(_request);

            if (_response.StatusCode != HttpStatusCode.OK)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<List<T>>(_response.Content);
        }
        #endregion


        /// <summary>
        /// Request Async
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private async Task<IList<T>> RequestServiceAsync<T>(IReadOnlyCollection<RequestParameter> parameters = null)
        {
            // Throws NetworkErrorException before touching the request when the device lacks
            // internet access.
            if (!NetworkStateMonitor.NetworkIsReady())
            {
                throw new NetworkErrorException("Internet connection error");
            }

            // Without this clear, each call would append its query to the parameters of every
            // earlier call.
            _request.Parameters.Clear();

            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    // Each parameter becomes one query-string pair, with Value converted through
                    // ToString, so a null Value throws here.
                    _request.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                }
            }

            _response = await _client.ExecuteGetTaskAsync(_request);

            // A missing response or any unsuccessful one returns null rather than throwing, and
            // callers turn that null into an empty list.
            if (_response == null || !_response.IsSuccessful)
            {
                return null;
            }

            // The body must be a JSON array of T; an object or a malformed body makes JsonConvert
            // throw to the caller.
            return JsonConvert.DeserializeObject<List<T>>(_response.Content);
        }
        #endregion

        #region ==Widget==
       

        /// <summary>
        /// Chooses the service name for the index, ignoring case, and returns its realtime rows.
        /// HNX and HNXINDEX share one service.
        /// </summary>
        public async Task<IEnumerable<IndexDto>> GetIndexDetail(string INDEX)
        {
            try
            {
                
                switch (INDEX.ToUpper())
                {
                    case "VNI":
                        _param= new List<RequestParameter>
                        {
                            new RequestParameter("s", "realtime_index_ho")

                        };
                        break;
                    case "UPCOM":
                        _param = new List<RequestParameter>
                        {
                            new RequestParameter("s", "realtime_index_up")

                        };
                        break;
                    case "HNX30":
                        _param = new List<RequestParameter>
                        {
                            new RequestParameter("s", "realtime_index_hnx30")

                        };
                        break;
                    case "VN30":
                        _param = new List<RequestParameter>
                        {
                            new RequestParameter("s", "realtime_index_vni30")

                        };
                        break;
                    case "HNX":
                    case "HNXINDEX":
                        _param = new List<RequestParameter>
                        {
                            new RequestParameter("s", "realtime_index_ha")

                        };
                        break;
                    default:
                        // An unknown index sends the request with no query parameters, so the
                        // gateway's answer to a bare request decides the result.
                        _param = new List<RequestParameter>();
                        break;
                }

                var indexInfoData = await RequestServiceAsync<IndexDto>(_param);
                return indexInfoData?? new List<IndexDto>();
            }
            catch (Exception ex)
            {
                // A null INDEX fails at ToUpper. Like network and parse errors, it is tracked here
                // and turned into an empty list.
                CrashesHelper.TrackError(ex);
                return new List<IndexDto>();
            }
           
        }
        #endregion
    }
}

/*
 * Makes unauthenticated REST calls to absolute URLs, since the client is created without a base
 * address. Every verb method builds a fresh request and adds all parameters to the query string,
 * even for POST, PUT and DELETE. It then executes the request and deserializes the raw response
 * content into T with Json.NET, whatever the status code. Any exception is logged through
 * CrashesHelper, and default(T) is returned in its place.
 */
using System.Threading.Tasks;
using RestSharp;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using GalraVo.Models;
using System;
using GalraVo.Helpers;

namespace GalraVo.Services.RestApiService
{
    public class RestSharpProvider : IRestSharpProvider
    {
        IRestClient _restClient;
        /// <summary>
        /// Holds the request of the most recent call; each verb method assigns it again before
        /// using it, and all calls on one instance share it.
        /// </summary>
        IRestRequest _restRequest;

        public RestSharpProvider()
        {
            _restClient = new RestClient();
        }

        RestRequest CreateRestRequest(string uri, Method method = Method.GET)
        {
            return new RestRequest(uri, method);
        }

        public async Task<T> Get<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null)
        {
            try
            {
                _restRequest = CreateRestRequest(url, Method.GET);
                if (parameters != null && parameters.Any())
                {
                    foreach (var parameter in parameters)
                    {
                        // Value.ToString() is called without a null check, so a null Value throws;
                        // the catch below turns that into default(T).
                        _restRequest.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                    }
                }

                // The typed result of ExecuteAsync<object> is not used; only the raw Content
                // string is read.
                var response =
                    await _restClient.ExecuteAsync<object>(_restRequest);

                // An error body with a non-success status is still deserialized into T. If it does
                // not fit T, Json.NET throws, and the catch returns default(T).
                return response.Content == null ? default : JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return default;
        }

        public async Task<T> Post<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null)
        {
            try
            {
                _restRequest = CreateRestRequest(url, Method.POST);
                if (parameters != null && parameters.Any())
                {
                    foreach (var parameter in parameters)
                    {
                        // The parameters go into the URL query, not the body, even though this is
                        // a POST.
                        _restRequest.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                    }
                }
                var response =
                    await _restClient.ExecuteAsync<object>(_restRequest);

                return response.Content == null ? default : JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return default;
        }

        public async Task<T> Put<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null)
        {
            try
            {
                _restRequest = CreateRestRequest(url, Method.PUT);
                if (parameters != null && parameters.Any())
                {
                    foreach (var parameter in parameters)
                    {
                        _restRequest.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                    }
                }
                var response =
                    await _restClient.ExecuteAsync<object>(_restRequest);

                return response.Content == null ? default : JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return default;
        }

        public async Task<T> Delete<T>(string url, IReadOnlyCollection<RequestParameter> parameters = null)
        {
            try
            {
                _restRequest = CreateRestRequest(url, Method.DELETE);
                if (parameters != null && parameters.Any())
                {
                    foreach (var parameter in parameters)
                    {
                        _restRequest.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                    }
                }
                var response = await _restClient.ExecuteAsync<object>(_restRequest);
                return response.Content == null ? default : JsonConvert.DeserializeObject<T>(response.Content);
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
            return default;
        }
    }
}

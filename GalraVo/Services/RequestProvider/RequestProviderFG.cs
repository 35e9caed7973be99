/*
 * Sends HTTP requests to the futures gateway through one shared RestSharp client and returns the
 * JSON body deserialized into a ResponseModel wrapper. Each verb method reads the stored token
 * from secure storage first, so the latest saved token goes out as the Authorization header on
 * that call. GET puts parameters in the query string, POST and PUT add them as request parameters,
 * and DELETE builds a form body by hand. After each call HandleError inspects the body's code and
 * may send the user to login, password change or an update popup. The caller gets its result
 * without waiting for that navigation.
 */
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Helpers.AppHelpers;
using GalraVo.Models;
using Newtonsoft.Json;
using Prism.Ioc;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Services.RequestProvider
{
    public class RequestProviderFG : IRequestProviderFG
    {
        readonly string _gatewayBaseUrl;
        /// <summary>
        /// Prepended to every relative uri in CreateRestRequest; both fields are read from the same
        /// BaseUrl setting.
        /// </summary>
        readonly string _apiPrefix;
        readonly IRestClient _restClient;
        /// <summary>
        /// Overwritten on every request from secure storage, so it always holds the value used by
        /// the most recent call.
        /// </summary>
        public string Token { get; set; }
        public RequestProviderFG()
        {
            _gatewayBaseUrl = FuturesGatewaySettings.Instance.BaseUrl;
            _apiPrefix = FuturesGatewaySettings.Instance.BaseUrl;
            _restClient = CreateRestClient();
        }

        public async Task<ResponseModel<TResult>> GetAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters = null)
        {
            // Reading the token per call picks up a token saved after login without recreating
            // this provider.
            Token = await SecureStorage.GetAsync(AccountConstants.Token);
            var restRequest = CreateRestRequest(uri, Method.GET, stockToken: Token);

            //Add parameters
            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    // Doubles and decimals are formatted with the English culture, so 1.5 is sent
                    // as "1.5" and not "1,5" under a comma-decimal device culture. Other values
                    // use ToString, so an int -1 becomes "-1".
                    restRequest.AddQueryParameter(parameter.Name, parameter.Value is double || parameter.Value is decimal ? Convert.ToDouble(parameter.Value).ToString(AppSettings.EnglishCultureInfo) : parameter.Value.ToString());
                }
            }

            var response = await _restClient.ExecuteGetAsync(restRequest);
            // The body is only deserialized for a successful status; otherwise the caller receives
            // null and must treat it as a failure.
            var result = response.IsSuccessful ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content) : null;

            // Called after the result is built and not awaited, since HandleError is async void;
            // any navigation it starts runs alongside the return.
            HandleError<TResult>(response);
            return result;
        }

        public async Task<ResponseModel<TResult>> PostAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);
            var restRequest = CreateRestRequest(uri, Method.POST, stockToken: Token);

            //Add parameters
            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    // Same culture-fixed number formatting as GET, keeping the decimal separator a
                    // dot in the request.
                    if (parameter.Value is double || parameter.Value is decimal)
                    {
                        var doubleAsText = Convert.ToDouble(parameter.Value).ToString(AppSettings.EnglishCultureInfo);
                        restRequest.AddParameter(parameter.Name, doubleAsText);
                    }
                    else
                    {
                        restRequest.AddParameter(parameter.Name, parameter.Value);
                    }
                }
            }

            var response = await _restClient.ExecutePostAsync(restRequest);
            var result = response.IsSuccessful ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content) : null;
            HandleError<TResult>(response);
            return result;
        }

        public async Task<ResponseModel<TResult>> PutAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);
            var restRequest = CreateRestRequest(uri, Method.PUT, stockToken: Token);

            //Add parameters
            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    if (parameter.Value is double || parameter.Value is decimal)
                    {
                        var doubleAsText = Convert.ToDouble(parameter.Value).ToString(AppSettings.EnglishCultureInfo);
                        restRequest.AddParameter(parameter.Name, doubleAsText);
                    }
                    else
                    {
                        restRequest.AddParameter(parameter.Name, parameter.Value);
                    }
                }
            }

            var response = await _restClient.ExecuteAsync(restRequest);
            var result = response.IsSuccessful ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content) : null;
            HandleError<TResult>(response);
            return result;
        }

        public async Task<ResponseModel<TResult>> PutAsync<TResult>(string uri, string rawJson)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);
            // Built directly instead of through CreateRestRequest, so no _apiPrefix is added and
            // uri resolves against the client's base URL only.
            IRestRequest restRequest = new RestRequest(uri, Method.PUT, DataFormat.Json);
            // The raw JSON string is sent unchanged as the request body with a JSON content type.
            restRequest.AddParameter("application/json", rawJson, "application/json", ParameterType.RequestBody);
            restRequest.AddHeader("Authorization", Token);

            // The call is awaited, so the calling thread is not blocked until the response or the
            // client timeout arrives.
            var response = await _restClient.ExecuteAsync(restRequest);
            var result = response.IsSuccessful ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content) : null;
            HandleError<TResult>(response);
            return result;
        }

        public async Task<ResponseModel<TResult>> DeleteAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);
            var restRequest = CreateRestRequest(uri, Method.DELETE, stockToken: Token);

            //Add parameters
            if (parameters != null && parameters.Any())
            {
                // Joins parameters into a form string, e.g. a=1 and b=2 give "a=1&b=2&", and the
                // next line drops the trailing ampersand to give "a=1&b=2".
                var content = parameters.Aggregate("", (current, parameter) => current + $"{parameter.Name}={parameter.Value}&");
                content = content.Substring(0, content.Length - 1);
                restRequest.AddParameter("application/x-www-form-urlencoded", content ?? "", ParameterType.RequestBody);
            }

            var response = await _restClient.ExecuteAsync(restRequest);
            var result = response.IsSuccessful ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content) : null;
            HandleError<TResult>(response);
            return result;
        }

        IRestClient CreateRestClient()
        {
            // Created once per provider, so all requests share this client, its base URL and its
            // JSON serializer.
            var client = new RestClient(_gatewayBaseUrl).UseSerializer(() => new JsonNetSerializer()) as IRestClient;
            client.Timeout = 30000; //30s
            return client;
        }

        RestRequest CreateRestRequest(string uri, Method method = Method.GET, string stockToken = "")
        {
            var restRequest = new RestRequest(_apiPrefix + uri, method);

            // Every request built here declares a form-encoded content type, matching the
            // parameters the POST, PUT and DELETE methods add.
            restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // An empty or whitespace token means no Authorization header, so the call goes out
            // unauthenticated.
            if (!string.IsNullOrWhiteSpace(stockToken))
            {
                restRequest.AddHeader("Authorization", stockToken);
            }

            return restRequest;
        }

        /// <summary>
        /// Because this is async void, exceptions cannot reach the caller; the try/catch reports
        /// them through CrashesHelper instead.
        /// </summary>
        async void HandleError<TResult>(IRestResponse response)
        {
            try
            {
                var errorMessage = JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content);
                // An empty body deserializes to null and nothing happens; content that is not
                // valid JSON throws and ends up in the catch.
                if (errorMessage == null)
                {
                    return;
                }
                // On a failed status only two codes trigger navigation: access denied goes to
                // login and replace password goes to the change-password page. Other codes are
                // ignored.
                if (!response.IsSuccessful)
                {
                    if (errorMessage.Code == AppSettings.AccessDenied)
                    {
                        await (Application.Current as App).NavigationLogin();
                        return;
                    }

                    if (errorMessage.Code == AppSettings.ReplacePassword)
                    {
                        await (Application.Current as App).NavigationChangePwPage();
                        return;
                    }
                }
                else
                {
                    // A successful status can still carry a system-update code; the body is then
                    // parsed again with UpdateSystemModel data to fill the popup.
                    if (errorMessage.Code == AppSettings.ErrorUpdateSystem || errorMessage.Code == AppSettings.ErrorUpdateSystemFU)
                    {
                        var updateModel = JsonConvert.DeserializeObject<ResponseModel<UpdateSystemModel>>(response.Content);
                        await ((Application.Current as App).DisplayPopupShovel(updateModel.Data));
                    }
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Only acts when the response holds a transport exception; a response with just a bad
        /// status shows nothing.
        /// </summary>
        void ErrorNetworkInterruption(IRestResponse response)
        {
            if (response == null)
            {
                return;
            }
            if (response.ErrorException != null)
            {
                // The dialog must be shown on the UI thread, so the work is posted there rather
                // than run on the request's thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The static flag keeps repeated failures from stacking several alerts; a
                    // second failure while one alert is open returns at once.
                    if (ErrorCodeHelper.IsAppearingDialog)
                    {
                        return;
                    }
                    ErrorCodeHelper.IsAppearingDialog = true;
                    await (Application.Current as App).Container.Resolve<Prism.Services.IPageDialogService>().DisplayAlertAsync(Resources.AppResources._1001, Resources.AppResources._1008, "OK");
                    // The flag is cleared 100 ms after the alert closes, so a failure arriving
                    // within that short window also shows no alert.
                    await Task.Delay(100);
                    ErrorCodeHelper.IsAppearingDialog = false;
                });

                return;
            }
        }
    }
}

/*
 * Sends authenticated REST calls to the stock gateway and turns each JSON reply into a
 * ResponseModel<TResult>. Each verb method first reloads Token from secure storage. It then builds
 * a request through CreateRestRequest, attaches its parameters in its own way, and runs the
 * request on the single shared client. The body is deserialized only when the response is
 * successful, so callers get null on any failed call. Every response, good or bad, is then passed
 * to HandleError. HandleError is started without being awaited, so its navigation or popup can
 * happen after the result has already been returned.
 */
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Helpers.AppHelpers;
using GalraVo.Models;
using Newtonsoft.Json;
using Prism.Ioc;
using Prism.Services;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Services.RequestProvider
{
    public class RequestProvider : IRequestProvider
    {
        /// <summary>
        /// Read once in the constructor and used only to build the shared client, so later changes
        /// to the settings do not reach this instance.
        /// </summary>
        readonly string _gatewayBaseUrl;
        /// <summary>
        /// Prepended to every uri in CreateRestRequest, so callers pass paths relative to the
        /// versioned API root.
        /// </summary>
        readonly string _apiPrefix;
        readonly IRestClient _restClient;

        /// <summary>
        /// Overwritten at the start of every verb method, so a value set from outside lasts only
        /// until the next call.
        /// </summary>
        public string Token { get; set; }

        public RequestProvider()
        {
            _gatewayBaseUrl = StockGatewaySettings.Instance.BaseUrl;
            _apiPrefix = StockGatewaySettings.Instance.ApiVersionPathPrefix;
            // Must come after _gatewayBaseUrl is assigned, because CreateRestClient reads that
            // field.
            _restClient = CreateRestClient();
        }

        /// <summary>
        /// Each parameter becomes a query-string pair through Value.ToString(), so every Value must
        /// be non-null. A null or empty collection sends the bare path.
        /// </summary>
        public async Task<ResponseModel<TResult>> GetAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters = null)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);
            var restRequest = CreateRestRequest(uri, Method.GET, Token);
            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    restRequest.AddQueryParameter(parameter.Name, parameter.Value.ToString());
                }
            }

            var response = await _restClient.ExecuteGetTaskAsync(restRequest);
            // On a non-success status the result is null even if the body holds an error model;
            // only HandleError looks at that body.
            ResponseModel<TResult> result = response.IsSuccessful
                ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content)
                : null;

            HandleError<TResult>(response);

            return result;
        }

        /// <summary>
        /// Parameters go through AddParameter, which for a POST in RestSharp puts them in the form
        /// body rather than the query string.
        /// </summary>
        public async Task<ResponseModel<TResult>> PostAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);

            var restRequest = CreateRestRequest(uri, Method.POST, Token);
            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    // Floating values are converted to double and formatted with
                    // AppSettings.EnglishCultureInfo instead of the device culture, so the text
                    // sent does not change with the phone's locale settings.
                    if (parameter.Value is double || parameter.Value is decimal)
                    {
                        var _value = Convert.ToDouble(parameter.Value).ToString(AppSettings.EnglishCultureInfo);
                        restRequest.AddParameter(parameter.Name, _value);
                    }
                    else
                    {
                        restRequest.AddParameter(parameter.Name, parameter.Value);
                    }
                }
            }

            var response = await _restClient.ExecutePostTaskAsync(restRequest);
            ResponseModel<TResult> result = response.IsSuccessful
                ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content)
                : null;

            HandleError<TResult>(response);

            return result;
        }

        /// <summary>
        /// Unlike PostAsync, values are added as-is with no culture-specific formatting of numbers.
        /// </summary>
        public async Task<ResponseModel<TResult>> PutAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);

            var restRequest = CreateRestRequest(uri, Method.PUT, Token);
            if (parameters != null && parameters.Any())
            {
                foreach (var parameter in parameters)
                {
                    restRequest.AddParameter(parameter.Name, parameter.Value);
                }
            }

            // The generic execute is used because the PUT verb is already set on the request by
            // CreateRestRequest.
            var response = await _restClient.ExecuteTaskAsync(restRequest);
            ResponseModel<TResult> result = response.IsSuccessful
                ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content)
                : null;

            HandleError<TResult>(response);

            return result;
        }

        public async Task<ResponseModel<TResult>> DeleteAsync<TResult>(string uri, IReadOnlyCollection<RequestParameter> parameters)
        {
            Token = await SecureStorage.GetAsync(AccountConstants.Token);

            var restRequest = CreateRestRequest(uri, Method.DELETE, Token);
            if (parameters != null && parameters.Any())
            {
                // Builds the form body by hand as name=value pairs, each followed by '&'. For
                // example, TranID=12 and Type=A give "TranID=12&Type=A&", and the trailing '&' is
                // cut off next.
                string mBody = parameters.Aggregate("", (current, parameter) =>
                                 current +
                                 string.Format("{0}={1}&",
                                 parameter.Name,
                                 parameter.Value));
                mBody = mBody.Substring(0, mBody.Length - 1);
                // With ParameterType.RequestBody, RestSharp uses the first argument as the content
                // type and the second as the raw body text.
                restRequest.AddParameter(
                    "application/x-www-form-urlencoded",
                    mBody ?? "",
                     ParameterType.RequestBody);
            }

            var response = await _restClient.ExecuteTaskAsync(restRequest);
            ResponseModel<TResult> result = response.IsSuccessful
                ? JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content)
                : null;

            HandleError<TResult>(response);

            return result;
        }

        /// <summary>
        /// Json.NET is plugged in as the serializer, matching the JsonConvert calls used to read
        /// responses.
        /// </summary>
        IRestClient CreateRestClient()
        {
            return new RestClient(_gatewayBaseUrl)
                .UseSerializer(() => new JsonNetSerializer());
        }

        /// <summary>
        /// The path is plain string concatenation of prefix and uri, so any separating slash has to
        /// come from one of them. The token is sent as the raw Authorization value with no scheme
        /// added. The header is skipped when the token is null, empty or whitespace.
        /// </summary>
        private RestRequest CreateRestRequest(string uri, Method method = Method.GET, string token = "")
        {
            var request = new RestRequest(_apiPrefix + uri, method);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            if (!string.IsNullOrWhiteSpace(token))
            {
                request.AddHeader("Authorization", token);
            }
            return request;
        }


        /// <summary>
        /// Deserializes the body again whatever the status, and returns when it is empty or parses
        /// to null. On a failed response, the AccessDenied code sends the user to login and the
        /// ReplacePassword code opens the change-password page. On a successful response, either
        /// update-system code causes the body to be parsed again with UpdateSystemModel as its
        /// data, which is then shown in the popup. Any exception, including invalid JSON, goes to
        /// CrashesHelper.TrackError and never reaches the caller.
        /// </summary>
        private async void HandleError<TResult>(IRestResponse response)
        {
            try
            {
                var responseModel = JsonConvert.DeserializeObject<ResponseModel<TResult>>(response.Content);
                if (responseModel == null) return;

                if (!response.IsSuccessful)
                {
                    if (responseModel.Code == AppSettings.AccessDenied)
                    {
                        await (Xamarin.Forms.Application.Current as App).NavigationLogin();
                        return;
                    }
                    if (responseModel.Code == AppSettings.ReplacePassword)
                    {
                        await (Xamarin.Forms.Application.Current as App).NavigationChangePwPage();
                        return;
                    }
                }
                else
                {
                    if (responseModel.Code == AppSettings.ErrorUpdateSystem || responseModel.Code == AppSettings.ErrorUpdateSystemFU)
                    {
                        var app = Xamarin.Forms.Application.Current as App;
                        var responseModelShovel = JsonConvert.DeserializeObject<ResponseModel<UpdateSystemModel>>(response.Content);

                        await app.DisplayPopupShovel(responseModelShovel.Data);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
        }

        private void ErrorNetworkInterruption(IRestResponse response)
        {
            if (response == null) return;

            if (response.ErrorException != null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (ErrorCodeHelper.IsAppearingDialog) return;
                    ErrorCodeHelper.IsAppearingDialog = true;
                    await ((Xamarin.Forms.Application.Current as App).Container as IContainerProvider).Resolve<IPageDialogService>().DisplayAlertAsync(Resources.AppResources._1001, Resources.AppResources._1008, "OK");
                    await Task.Delay(100);
                    ErrorCodeHelper.IsAppearingDialog = false;
                });
            }
        }
    }
}

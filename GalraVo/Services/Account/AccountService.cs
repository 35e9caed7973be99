/*
 * Wraps the account endpoints of the stock gateway: each public method builds a list of named
 * parameters, sends it through the injected request provider to a path under the account
 * controller prefix, and returns the reply's Data. Each method that takes a user agent replaces an
 * empty one with a "(platform; model) deviceid: id" string built from the device. Most of them
 * also send the client IP from IpAddressHelper. LogIn, LogOut and Check_ProductRegister catch
 * every exception, report it through CrashesHelper and return null; the other methods let failures
 * reach the caller. Three methods post the same check_session request and differ only in what they
 * read from the reply.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.DependencyServices;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.StockGatewayModel;
using GalraVo.Services.RequestProvider;
using Microsoft.AppCenter;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Services.Account
{
    public class AccountService : IAccountService
    {
        private readonly IRequestProvider _request;
        /// <summary>
        /// Account controller prefix, read from the settings singleton once at construction; every
        /// URL here except Check_ProductRegister's is this prefix plus a fixed action such as
        /// "/login".
        /// </summary>
        private readonly string _controller;
        public AccountService(IRequestProvider requestProvider)
        {
            _request = requestProvider;
            _controller = Configurations.StockGatewaySettings.Instance.Controllers.Account;
        }

        /// <summary>
        /// Returns the gateway's AccountInfo for the credentials, or null when the reply or its
        /// Data is missing or when any step throws.
        /// </summary>
        public async Task<AccountInfo> LogIn(string loginName, string password, string userAgent = "")
        {
            try
            {
                // Unlike the other methods, the default agent here takes its device id from
                // App.DeviceIdPlayer and appends the installed version from the
                // IHandleLastestVersion dependency service, giving for example "(Android; M1)
                // deviceid: D appversion:V".
                if (string.IsNullOrEmpty(userAgent))
                {
                    var platform = DeviceInfo.Platform.ToString();
                    var deviceModel = DeviceInfo.Model;
                    var deviceId = App.DeviceIdPlayer;
                    var appVersion = DependencyService.Get<IHandleLastestVersion>().GetInstalledVersionNumber();
                    userAgent = "(" + platform + "; " + deviceModel + ") deviceid: " + deviceId + " appversion:" + appVersion;
                }
                // The client IP is looked up even when the caller passes a user agent.
                var ipClient = await IpAddressHelper.GetClientIpAddressAsync();

                // IsMobile, Referer, BrowserName and Source carry the same fixed values that
                // LogOut and ChangePasswordFirst send.
                var parameters = new List<RequestParameter>()
                {
                    new RequestParameter("LoginName",loginName),
                    new RequestParameter("Password",password),
                    new RequestParameter("IsMobile","Y"),
                    new RequestParameter("Referer","GalraVo"),
                    new RequestParameter("BrowserName","GalraVo"),
                    new RequestParameter("Source","2"),
                    new RequestParameter("UserAgent",userAgent),
                    new RequestParameter("IpClient", ipClient)
                };
                var url = _controller + "/login";
                var result = await _request.PostAsync<AccountInfo>(url, parameters);
                return result?.Data;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Ends the session named by the token and returns the reply's AccountInfo, or null when
        /// the reply is missing or an exception is reported.
        /// </summary>
        public async Task<AccountInfo> LogOut(string sessionToken, string userAgent = "")
        {
            try
            {
                if (string.IsNullOrEmpty(userAgent))
                {
                    var platform = DeviceInfo.Platform.ToString();
                    var deviceModel = DeviceInfo.Model;
                    // From here on the device id comes from the AppCenter install id and no app
                    // version is appended, so this agent string differs from the one LogIn builds.
                    var deviceId = await AppCenter.GetInstallIdAsync();
                    userAgent = "(" + platform + "; " + deviceModel + ") deviceid: " + deviceId;
                }
                var ipClient = await IpAddressHelper.GetClientIpAddressAsync();

                var parameters = new List<RequestParameter>()
                {
                    new RequestParameter("IsMobile","Y"),
                    new RequestParameter("Referer","GalraVo"),
                    new RequestParameter("BrowserName","GalraVo"),
                    new RequestParameter("Source","2"),
                    new RequestParameter("SessionToken", sessionToken),
                    new RequestParameter("UserAgent",userAgent),
                    new RequestParameter("IpClient", ipClient)
                };

                var url = _controller + "/logout";
                var result = await _request.PostAsync<AccountInfo>(url, parameters);
                return result?.Data;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Fetches product permissions from "open/permission", a path outside the account
        /// controller prefix, with no parameters.
        /// </summary>
        public async Task<IEnumerable<ProductInfo>> Check_ProductRegister()
        {
            try
            {
                var accountModels = await _request
                     .GetAsync<TableModel<IEnumerable<ProductInfo>>>($"open/permission", null);

                // Returns null when the reply or its Data is missing, and default (also null)
                // after a reported exception.
                if (accountModels?.Data == null)
                    return null;

                return accountModels.Data.Table;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return default;
            }
        }

        /// <summary>
        /// Returns true only when the reply carries Data with IsCheckSessionSuccess set; a null
        /// reply or null Data gives false.
        /// </summary>
        public async Task<bool> Check_Session(string sessionToken, string userAgent = "")

        {
            var ipClient = await IpAddressHelper.GetClientIpAddressAsync();
            if (string.IsNullOrEmpty(userAgent))
            {
                var platform = DeviceInfo.Platform.ToString();
                var deviceModel = DeviceInfo.Model;
                var deviceId = await AppCenter.GetInstallIdAsync();
                userAgent = "(" + platform + "; " + deviceModel + ") deviceid: " + deviceId;
            }

            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("IpClient", ipClient),
                new RequestParameter("IpServer", "0.0.0.0"),
                new RequestParameter("SessionToken", sessionToken),
                new RequestParameter("UserAgent", userAgent),
                new RequestParameter("Browser", "GalraVo"),
            };

            var url = _controller + "/check_session";
            var result = await _request.PostAsync<AccountInfo>(url, parameters);

            if (result == null)
            {
                return false;
            }

            return result?.Data != null && result.Data.IsCheckSessionSuccess;
        }

        /// <summary>
        /// Posts the same check_session request as Check_Session but returns the reply's
        /// IsRsaTokenTradingPassword flag, or false when Data is missing.
        /// </summary>
        public async Task<bool> CheckHavingToken(string sessionToken, string userAgent = "")

        {
            var ipClient = await IpAddressHelper.GetClientIpAddressAsync();
            if (string.IsNullOrEmpty(userAgent))
            {
                var platform = DeviceInfo.Platform.ToString();
                var deviceModel = DeviceInfo.Model;
                var deviceId = await AppCenter.GetInstallIdAsync();
                userAgent = "(" + platform + "; " + deviceModel + ") deviceid: " + deviceId;
            }

            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("IpClient", ipClient),
                new RequestParameter("IpServer", "0.0.0.0"),
                new RequestParameter("SessionToken", sessionToken),
                new RequestParameter("UserAgent", userAgent),
                new RequestParameter("Browser", "GalraVo"),
            };

            var url = _controller + "/check_session";
            var result = await _request.PostAsync<AccountInfo>(url, parameters);

            return result?.Data != null && result.Data.IsRsaTokenTradingPassword;
        }

        /// <summary>
        /// Posts the same check_session request again and returns the whole AccountInfo, or null,
        /// so one call yields every flag the two methods above read.
        /// </summary>
        public async Task<AccountInfo> CheckAccountInfo(string sessionToken, string userAgent = "")
        {
            var ipClient = await IpAddressHelper.GetClientIpAddressAsync();
            if (string.IsNullOrEmpty(userAgent))
            {
                var platform = DeviceInfo.Platform.ToString();
                var deviceModel = DeviceInfo.Model;
                var deviceId = await AppCenter.GetInstallIdAsync();
                userAgent = "(" + platform + "; " + deviceModel + ") deviceid: " + deviceId;
            }

            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("IpClient", ipClient),
                new RequestParameter("IpServer", "0.0.0.0"),
                new RequestParameter("SessionToken", sessionToken),
                new RequestParameter("UserAgent", userAgent),
                new RequestParameter("Browser", "GalraVo"),
            };

            var url = _controller + "/check_session";
            var result = await _request.PostAsync<AccountInfo>(url, parameters);

            return result?.Data;
        }

        /// <summary>
        /// Posts only the session token to change_check_pass2, with no user agent or IP, and
        /// returns the reply's Data or null.
        /// </summary>
        public async Task<AccountInfo> UpdateTradingPassOne(string sessionToken)
        {
            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("SessionToken", sessionToken)
            };

            var url = _controller + "/change_check_pass2";
            var result = await _request.PostAsync<AccountInfo>(url, parameters);
            return result?.Data;
        }

        /// <summary>
        /// Sends the client code and trading password to validate_trading_password with no session
        /// token, IP or agent; exceptions from the provider propagate.
        /// </summary>
        public async Task<AccountInfo> ValidateTradingPassword(string ClientCode, string TradingPassword)
        {
            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("ClientCode", ClientCode),
                new RequestParameter("TradingPassword", TradingPassword),
            };

            var url = _controller + "/validate_trading_password";
            var result = await _request.PostAsync<AccountInfo>(url, parameters);
            return result?.Data;
        }

        public async Task<AccountInfo> CheckLoginFirst(string clientCode, string sessionToken, string userAgent = "")
        {
            if (string.IsNullOrEmpty(userAgent))
            {
                var platform = DeviceInfo.Platform.ToString();
                var deviceModel = DeviceInfo.Model;
                var deviceId = await AppCenter.GetInstallIdAsync();
                userAgent = "(" + platform + "; " + deviceModel + ") deviceid: " + deviceId;
            }

            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("IpClient", "0.0.0.0"),
                new RequestParameter("SessionToken", sessionToken),
                new RequestParameter("UserAgent", userAgent),
                new RequestParameter("Browser", "GalraVo"),
            };
            var url = _controller + "/check_login_first";
            var result = await _request.PostAsync<AccountInfo>(url, parameters);
            return result?.Data;
        }

        /// <summary>
        /// Posts the old and new login and trading passwords together with the session data to
        /// ChangePassword1st, and returns the whole response model instead of only its Data;
        /// BrowserVers is sent empty.
        /// </summary>
        public async Task<ResponseModel<AccountInfo>> ChangePasswordFirst(string loginName, string oldPass, string newPass, string oldTradePass, string newTradePass, string language, string sessionToken, string userAgent = "")
        {
            var ipClient = await IpAddressHelper.GetClientIpAddressAsync();

            if (string.IsNullOrEmpty(userAgent))
            {
                var platform = DeviceInfo.Platform.ToString();
                var deviceModel = DeviceInfo.Model;
                var deviceId = await AppCenter.GetInstallIdAsync();
                userAgent = "(" + platform + "; " + deviceModel + ") deviceid: " + deviceId;
            }

            var parameters = new List<RequestParameter>()
            {
                new RequestParameter("LoginName", loginName),
                new RequestParameter("OldPass", oldPass),
                new RequestParameter("NewPass", newPass),
                new RequestParameter("OldTradePass", oldTradePass),
                new RequestParameter("NewTradePass", newTradePass),
                new RequestParameter("Language", language),
                new RequestParameter("Source", "2"),
                new RequestParameter("IpClient", ipClient),
                new RequestParameter("IpServer", "0.0.0.0"),
                new RequestParameter("Referer", "GalraVo"),
                new RequestParameter("IsMobile", "Y"),
                new RequestParameter("SessionToken", sessionToken),
                new RequestParameter("UserAgent", userAgent),
                new RequestParameter("BrowserName", "GalraVo"),
                new RequestParameter("BrowserVers", ""),
            };
            var url = _controller + "/ChangePassword1st";
            var result = await _request.PostAsync<AccountInfo>(url, parameters);
            return result;
        }
    }
}

/*
 * Central app settings: the build environment, setting keys, service addresses, error sentinels,
 * language choices, and contact and error lookup lists. AppEnvironment is a const set to
 * Production. Each environment-switched static field therefore evaluates its ternary once during
 * type initialization and takes the UrlConstants_Production value; using Development means
 * changing the const and rebuilding. Static fields initialize in source order, so LanguageList and
 * EnglishCultureInfo depend on LanguageVI and LanguageEN being declared above them.
 */
using GalraVo.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.Configurations
{
    public class AppSettings
    {
        public enum Environment
        {
            Development,
            Production
        }

        /// <summary>
        /// Underlying values run from Accounts 0 to TransactionPassMobile 7 in declaration order.
        /// </summary>
        public enum WebCookies
        {
            Accounts,
            ChangePassWord,
            Comment,
            Guide,
            ChangePassWordFirst,
            ChangePasswordMobile,
            AdminTokenMobile,
            TransactionPassMobile
        }

        /// <summary>
        /// A const, so the environment choice is fixed at compile time; with Production, every
        /// ternary on it returns the UrlConstants_Production member.
        /// </summary>
        public const Environment AppEnvironment = Environment.Production;

        internal const string SyncFusionLicenseKey = "YOUR_SYNCFUSION_LICENSE_KEY";
        #region SettingConstants

        internal const string ClientCode = "ClientCode";

        internal const string ClientName = "ClientName";

        internal const string SessionToken = "SessionToken";

        internal const string RememberLogin = "RememberLogin";

        internal const string Language = "Language";

        internal const string CurrentCulture = "CurrentCulture";

        internal const string DisposeChart = "DisposeChart";

        internal const string IsRequestWhenBackHome = "IsRequestWhenBackHome";

        internal const string IsRequestWhenUpdateIndexList = "IsRequestWhenUpdateIndexList";

        /// <summary>
        /// "MA_I" is a different code from TradingConstants.TradingSource_Android and
        /// TradingSource_iOS.
        /// </summary>
        internal const string OrderSource = "MA_I";

        #endregion

        /// <summary>
        /// Expression-bodied: nameof yields "RefreshPageAfterLostSession" at compile time, so
        /// renaming the property also changes the string.
        /// </summary>
        public static string RefreshPageAfterLostSession => nameof(RefreshPageAfterLostSession);

        // Navigation names of pages that more than one caller opens.
        public const string LoginPage = "LoginPage";
        public const string TransferDetailPage = "TransferDetailPage";
        public const string MoneyTransferHisPage = "MoneyTransferHisPage";

        /// <summary>
        /// Fixed addresses not switched by AppEnvironment; they equal the matching
        /// UrlConstants_Production entries, so they stay the same in a development build.
        /// </summary>
        public const string FuturesGateway = "https://futures.broker.example/fg/";
        public const string StockGateway = "https://trade.broker.example/sg/";
        public const string LivePriceGateway = "https://gateway.broker.example/hnx/data.ashx/";
        public const string ChartUrl = "https://futures.broker.example/chart3api/getderivativescode";
        internal const string MarketStatusUrl = "https://futures.broker.example/hnx/data.ashx";

        internal const string ChartApi = "https://chart.broker.example/chart3api";
        internal const string ChartHub = "https://chart.broker.example/chart3r/TAChartHub";

        internal const string InfoServiceUrlREST = "https://gateway.broker.example/g5gliveprice/fennevo/";
        internal const string S5GSignalRHubUrl = "https://futures.broker.example/hnx/signalr/hubs";
        internal const string PutThroughHSXServiceUrlREST = "https://gateway.broker.example/hsx/data.ashx";
        internal const string PutThroughHNXServiceUrlREST = "https://gateway.broker.example/hnx/data.ashx";
        internal const string InfoDerivativesServiceUrlREST = "https://gateway.broker.example/hnx/data.ashx";
        internal const string ClientIpInfoUrl = "https://api.ipify.org";

        internal const string SQLiteDataSource = "LorbeTia.db3";



        internal const string ForgotPasswordUrl = "https://accounts.broker.example/forgotpassword";
        public const string HelpUrl = "http://www.broker.example/ho-tro-khach-hang/giao-dich-chung-khoan-phai-sinh/huong-dan-su-dung-dich-vu/galravo/";
        internal const string RegisterUrl = "https://open.broker.example";
        public const string FeedbackUrl = "https://accounts.broker.example/Account/Comment?d=mobile";
        public const string AccountInfoUrl = "https://accounts.broker.example";
        /// <summary>
        /// The const concatenation is folded at compile time into AccountInfoUrl followed by
        /// "/home?s=70&amp;d=mobile".
        /// </summary>
        public const string AccountInfoUrlMobile = AccountInfoUrl + "/home?s=70&d=mobile";
        public const string ChangePassWordAccountUrl = "https://accounts.broker.example/account/changePassword";
        public const string ChangePassWordAccountFirstUrl = AccountInfoUrl + "/account/changePasswordOption?d=mobile";


        internal const string PushHSXService_HoUrl = "https://futures.broker.example/hsx/signalr/hubs";
        internal const string InfoServiceUrlREST_HO = "https://trade.broker.example/hsx/data.ashx";

        internal const string IndexServiceHNX = "https://gateway.broker.example/hnx/data.ashx?s=index";
        internal const string IndexServiceHSX = "https://gateway.broker.example/hsx/data.ashx?s=index";


        /// <summary>
        /// A static enum field with no initializer starts at 0, which is Accounts. Its single value
        /// is shared by every reader and changed by any assignment.
        /// </summary>
        public static WebCookies KindWebCook;

        /// <summary>
        /// nameof constants: each value equals its own member name, e.g. EzFuture is "EzFuture".
        /// </summary>
        internal const string EzTradeChargeRate = nameof(EzTradeChargeRate);

        internal const string EzTrade = nameof(EzTrade);
        internal const string EzTransfer = nameof(EzTransfer);
        internal const string EzAdvance = nameof(EzAdvance);
        internal const string EzMargin = nameof(EzMargin);
        internal const string EzMortgage = nameof(EzMortgage);
        internal const string EzOddlot = nameof(EzOddlot);
        internal const string EzMarginPro = nameof(EzMarginPro);
        internal const string EzFuture = nameof(EzFuture);

        internal const string EzOrderChargeRate = nameof(EzOrderChargeRate);

        /// <summary>
        /// Negative sentinel codes, distinct from each other and from the ErrorCodes ids -2 to -4,
        /// so a single int result can tell them apart.
        /// </summary>
        internal const int AccessDenied = -123456;
        internal const int ErrorUpdateSystem = -888888;
        internal const int ErrorUpdateSystemFU = -666666;
        internal const int ReplacePassword = -1234567;

        internal const string AccessDeniedString = "ACCESS_DENIED";
        internal const string NetworkDownMessaging = "NetworkDown";
        internal const string NetworkUpMessaging = "NetworkUp";
        internal const string RequestNavigationTransferMessaging = "NavigationTransfer";

        public const string LoadWebView = "LoadWeb";
        internal const string LangVN = "VN";

        internal const string LangEN = "EN";

        internal static readonly string MenuFavorite = "Favorite";

        /// <summary>
        /// Ids 1 and 2 with .NET culture names; LanguageList keeps Vietnamese first and English
        /// second.
        /// </summary>
        internal static readonly LanguageCulture LanguageVI = new LanguageCulture { Id = 1, CultureName = "vi-VN" };
        internal static readonly LanguageCulture LanguageEN = new LanguageCulture { Id = 2, CultureName = "en-US" };

        internal static readonly List<LanguageCulture> LanguageList = new List<LanguageCulture>
        {
            LanguageVI,
            LanguageEN
        };

        /// <summary>
        /// Each ternary runs once during type initialization; with Production, TopRuntimeInfo gets
        /// UrlConstants_Production.TopRuntimeInfoUrl. These fields are not readonly, so they can
        /// still be reassigned later.
        /// </summary>
        public static string TopRuntimeInfo = AppEnvironment == Environment.Development ? UrlConstants_Development.TopRuntimeInfoUrl:UrlConstants_Production.TopRuntimeInfoUrl;
        public static string TransactionPassMobileUrl = AppEnvironment == Environment.Development ? UrlConstants_Development.TransactionPassMobile : UrlConstants_Production.TransactionPassMobile;
        public static string AdminTokenMobileUrl = AppEnvironment == Environment.Development ? UrlConstants_Development.AdminTokenMobile : UrlConstants_Production.AdminTokenMobile;
        public static string ChangePasswordMobileUrl = AppEnvironment == Environment.Development ? UrlConstants_Development.ChangePasswordMobile : UrlConstants_Production.ChangePasswordMobile;
        internal static string UrlDateTimeNow = AppEnvironment == Environment.Development ? UrlConstants_Development.DateTimeNowUri : UrlConstants_Production.DateTimeNowUri;

        /// <summary>
        /// Built from LanguageEN.CultureName, so LanguageEN must already be initialized. Moving
        /// this line above it would throw during type initialization.
        /// </summary>
        internal static readonly CultureInfo EnglishCultureInfo = new CultureInfo(LanguageEN.CultureName);

        public static string TradingProviderPath = (AppEnvironment == Environment.Development ? UrlConstants_Development.TradingProviderPath : UrlConstants_Production.TradingProviderPath);
        public static string FuturesProviderPath = (AppEnvironment == Environment.Development ? UrlConstants_Development.FuturesProviderPath : UrlConstants_Production.FuturesProviderPath);
        public static string FuturesPackageName = (AppEnvironment == Environment.Development ? UrlConstants_Development.FuturesPackageName : UrlConstants_Production.FuturesPackageName);

        /// <summary>
        /// Four contact entries keyed by Id, each with English and Vietnamese center names and a
        /// phone number.
        /// </summary>
        internal static readonly List<ContactCenter> ContactCenters = new List<ContactCenter>
        {
            new ContactCenter {Id = "HN", CenterName_EN = "Central", CenterName_VI = "Trụ sở chính", ContactNumber = "+84 24 5550 0100"},
            new ContactCenter {Id = "HCMC", CenterName_EN = "Ho Chi Minh City", CenterName_VI = "Chi nhánh Tp Hồ Chí Minh", ContactNumber = "+84 28 5550 0101"},
            new ContactCenter {Id = "DN", CenterName_EN = "Da Nang City", CenterName_VI = "Chi nhánh Tp Đà Nẵng", ContactNumber = "+84 23 5550 0102"},
            new ContactCenter {Id = "FENNEVO", CenterName_EN = "FENNEVO", CenterName_VI = "FENNEVO", ContactNumber = "1900 0000"},
        };

        /// <summary>
        /// Maps three server error ids to message keys; any id other than -2, -3 or -4 has no entry
        /// here.
        /// </summary>
        internal static readonly List<ErrorCode> ErrorCodes = new List<ErrorCode>
        {
            new ErrorCode {ErrorId = -2, ErrorMessage = "Error_CheckSession"},
            new ErrorCode {ErrorId = -3, ErrorMessage = "Error_Validate"},
            new ErrorCode {ErrorId = -4, ErrorMessage = "Error_CheckTradingPass"},
        };


    }
}

/*
 * Holds the fixed strings, numbers and colors the rest of the app reads by name. These cover
 * storage and navigation keys, message names, order and market status codes, market index codes,
 * row column positions, service addresses for two environments and the color palette. Most members
 * are compile-time consts or statics set by their initializers the first time their nested class
 * is touched. ColorConstants is filled in a static constructor from hex strings, and
 * TradingConstants.UrlStore is picked from the running platform during type initialization. Many
 * values act as keys, so two members holding equal strings address the same setting or message,
 * and the casing inside a value matters.
 */
using Xamarin.Forms;

namespace GalraVo.Configurations
{
    public static partial class AppConstants
    {
        /// <summary>
        /// Holds a bare URI scheme with nothing after "://"; any path or query has to come from the
        /// caller.
        /// </summary>
        public static class ChangeApp
        {
            public static string Url { get; } = "lorbetiatrading://";
        }

        /// <summary>
        /// HSX index codes whose values read the same as their property names, e.g. VN30 holds
        /// "VN30".
        /// </summary>
        public static class IndexHSXConstants //HSX
        {
            public static string VNI { get; } = "VNI";
            public static string VN100 { get; } = "VN100";
            public static string VN30 { get; } = "VN30";
            public static string VNALL { get; } = "VNALL";
            public static string VNMID { get; } = "VNMID";
            public static string VNSML { get; } = "VNSML";
            public static string VNXALL { get; } = "VNXALL";
        }

        /// <summary>
        /// HNX index codes are short opaque strings, not index names: HNXIndex holds "i02", while
        /// TradingConstants.IndexesNameDefault lists that index as "HNXINDEX", so values from the
        /// two sets can't be compared directly.
        /// </summary>
        public static class IndexHNXConstants //HNX
        {
            public static string HNX30 { get; } = "i41";
            public static string HNX30TRI { get; } = "i51";
            public static string HNXCon { get; } = "i311";
            public static string HNXFin { get; } = "i39";
            public static string HNXIndex { get; } = "i02";
            public static string HNXLCap { get; } = "i26";
            public static string HNXMan { get; } = "i310";
            public static string HNXMSCap { get; } = "i28";
            public static string UpCom { get; } = "i03";
        }

        /// <summary>
        /// Focus-state tokens compared as strings; ordinal string equality is case-sensitive, so
        /// use these properties rather than retyping the text.
        /// </summary>
        public static class StatusEntryFocus
        {
            /// <summary>
            /// Focus
            /// </summary>
            public static string Focus { get; } = "Focus";

            /// <summary>
            /// UnFocus
            /// </summary>
            public static string UnFocus { get; } = "UnFocus";

            public static string FocusPrice { get; } = "FocusPrice";

            public static string FocusQuantity { get; } = "FocusQuantity";

            /// <summary>
            /// The value spells "PassWord" with a capital W, unlike the property name, so a literal
            /// "FocusPassword" is not equal to it.
            /// </summary>
            public static string FocusPassword { get; } = "FocusPassWord";

        }

        /// <summary>
        /// Status texts are all upper case, so an equality test against a status in another case
        /// fails unless the comparison ignores case.
        /// </summary>
        public static class OrderStatus
        {
            //Sổ lệnh
            public static string Inprocess { get; } = "INPROCESS";
            /// <summary>
            /// Named PartyTraded but holds "PARTLY TRADED", space included, whereas Inprocess holds
            /// "INPROCESS" with no space.
            /// </summary>
            public static string PartyTraded { get; } = "PARTLY TRADED";
            public static string Rejected { get; } = "REJECTED";

            public static string Modified { get; } = "MODIFIED";
            public static string Accepted { get; } = "ACCEPTED";
            public static string Traded { get; } = "TRADED";
            public static string Cancelled { get; } = "CANCELLED";
            public static string Expired { get; } = "EXPIRED";
            public static string Pending { get; } = "PENDING";
        }

        /// <summary>
        /// Keys for stored account and app-state values; each property is get-only and keeps the
        /// value of its initializer.
        /// </summary>
        public static class AccountConstants
        {
            public static string Token { get; } = "Token";

            public static string SessionToken { get; } = "SessionToken";

            public static string NameAccount { get; } = "NameAccount";

            public static string ClientCode { get; } = "ClientCode";

            public static string ClientName { get; } = "ClientName";

            public static string Jwt { get; } = "Jwt";

            public static string Password { get; } = "Password";

            /// <summary>
            /// The value is "Rememberlogin" with a lower-case l, while AppSettings.RememberLogin is
            /// "RememberLogin", so under case-sensitive keys the two name separate entries.
            /// </summary>
            public static string RememberLogin { get; } = "Rememberlogin";

            public static string Language { get; } = "Language";

            public static string SynchronizeAccount { get; } = "SynchronizeAccount";

            /// <summary>
            /// StatusApp and IsEnableSound use the keys "Status" and "Sound", which differ from
            /// their property names; stored data is found under these strings, not under the names.
            /// </summary>
            public static string StatusApp { get; } = "Status";

            public static string IsEnableSound { get; } = "Sound";

        }


        /// <summary>
        /// Chart address and page names held as consts; a change to a const only reaches callers in
        /// assemblies that are rebuilt.
        /// </summary>
        public class ChartConstants
        {
            public const string DataFeedApiUrl = "https://chart.broker.example/chart3api";
            public const string ChartDetailWhite = "detail_white.html";
            public const string ChartWhite = "chart_white.html";
            public const string RequestChangeChart = "RequestChangeChart";

        }
        public partial class ColorConstants
        {
            /// <summary>
            /// The instance constructor does nothing; the colors are static and are set by the
            /// static constructor below.
            /// </summary>
            public ColorConstants()
            {
            }
            /// <summary>
            /// Runs once, before the first use of any static member of ColorConstants, and parses
            /// each "#RRGGBB" string into a Color at full opacity.
            /// </summary>
            static ColorConstants()
            {
                // The same hex is assigned below to the toolbar, buy and orange members and to
                // ColorPriceUp, so all five render in one green.
                ColorFENNEVOGreen = Color.FromHex("#50B748");
                ColorFENNEVOToolbarGreen = Color.FromHex("#50B748");
                // The sell red (#A32938) is a different shade from ColorPriceDown (#D71920).
                ColorFENNEVOSellRed = Color.FromHex("#A32938");
                ColorFENNEVOBuyGreen = Color.FromHex("#50B748");
                // ColorFENNEVOOrange is set to the same green hex as ColorFENNEVOGreen, not to an orange
                // value.
                ColorFENNEVOOrange = Color.FromHex("#50B748");
                ColorFENNEVOBlue = Color.FromHex("#0055BA");
                ColorFENNEVOLightGray = Color.FromHex("#C9C9C9");
                ColorGray = Color.FromHex("#4D4D4D");
                ColorBlack = Color.FromHex("#000000");
                ColorWhite = Color.FromHex("#ffffff");

                ColorBackgroudLightGray = Color.FromHex("#f2f2f2");
                ColorTextBlackGray = Color.FromHex("#333333");


                // Pale counterparts of the buy and sell colors, close to white.
                ColorFENNEVOBuyGreenBG = Color.FromHex("#edf7ec");
                ColorFENNEVOSellRedBG = Color.FromHex("#fce8e9");

                // Uses the same hex as the light gray member above, so the two look identical.
                ColorFlickering = Color.FromHex("#C9C9C9");

                // Price-level colors for ceiling, reference and floor prices and for up, down and
                // unchanged moves; ColorFloorPrice and ColorWatchlistFloor share #00B9FF.
                ColorCeilPrice = Color.FromHex("#FF23B4");
                ColorRefPrice = Color.FromHex("#F08F3B");
                ColorFloorPrice = Color.FromHex("#00B9FF");
                ColorPriceUp = Color.FromHex("#50B748");
                ColorPriceDown = Color.FromHex("#D71920");
                ColorPriceUnchanged = Color.FromHex("#F26F21");

                // The watchlist has its own palette, which mostly differs from the price-level
                // colors above, e.g. ceiling #EF24FF here versus #FF23B4 there.
                ColorWatchlistCeil = Color.FromHex("#EF24FF");
                ColorWatchlistRef = Color.FromHex("#FFF340");
                ColorWatchlistFloor = Color.FromHex("#00B9FF");
                ColorWatchlistUp = Color.FromHex("#00ff00");
                ColorWatchlistUpStockCode = Color.FromHex("#00860F");
                
                ColorWatchlistDown = Color.FromHex("#ff0000");
                ColorWatchlistHeader = Color.FromHex("#666666");
                ColorWatchlistHeader1 = Color.FromHex("#7D7D7D");

                // The watchlist background is #000000, the same value as ColorBlack.
                ColorWatchlistBg = Color.FromHex("#000000");
                ColorWatchlistBg1 = Color.FromHex("#222222");
                // Copies ColorGray as it was assigned above; the statements in the static
                // constructor run top to bottom, so moving this line above ColorGray's assignment
                // would read ColorGray before it is set.
                ColorWatchlistBgChange = AppConstants.ColorConstants.ColorGray;

                ColorSelectedPriceType = Color.FromHex("#FA9711");
            }
         }


        /// <summary>
        /// Mixes const and static members: the consts are fixed at compile time and can be switch
        /// case labels, while the static strings, ints and arrays are fields that code with access
        /// can reassign.
        /// </summary>
        public class TradingConstants
        {
            internal const string StockCode = "STOCKCODE";
            internal const string Quantity = "QUANTITY";

            public static string UrlCHPlay = "https://play.google.com/store/apps/details?id=com.fennevo.galravo";
            public static string UrlAppStore = "https://apps.apple.com/vn/app/fennevo-galravo/idYOUR_APP_STORE_ID";
            /// <summary>
            /// Chosen once during type initialization: a RuntimePlatform of "Android" picks
            /// UrlCHPlay and every other platform picks UrlAppStore. Field initializers run in
            /// source order, so both store fields must stay above this line or it would read null.
            /// Reassigning them later does not change UrlStore.
            /// </summary>
            public static string UrlStore = Device.RuntimePlatform == "Android" ? UrlCHPlay : UrlAppStore;

            internal const string Buy = "BUY";
            internal const string Sell = "SELL";
            internal const string BuySell = "BUYSELL";
            internal const string Price = "PRICE";


            public static string LoadWebviewComplete = "StopIndicator";

            /// <summary>
            /// The underlying values follow declaration order (ATO 0, ATC 1, OPEN 2, OTHER 3), so
            /// reordering the members changes any integer that was stored or cast.
            /// </summary>
            internal enum MarketStatus
            {
                ATO,
                ATC,
                OPEN,
                OTHER
            }

            /// <summary>
            /// The codes are strings, so a numeric code has to be turned into text, e.g. 8000 into
            /// "8000", before it is matched against this array.
            /// </summary>
            public static string[] NotiTypeHasUrl = {"8000","8500","9000","9100","9200","9300"}; 

            internal const string IndexesName = "IndexesName";
            /// <summary>
            /// A comma bounds every name, including the first and last. This lets a test such as
            /// Contains(",VN30,") match only a whole name. A name added here needs a comma on both
            /// sides.
            /// </summary>
            internal const string IndexesNameDefault = ",VNI,VN30,HNXINDEX,HNX30,UPCOM,";

            internal const string IsPositionPage = "IsPositionPage";

            internal const string LOOrder = "LO";

            internal const string TemplateCodeListSelected = "TemplateCodeListSelected";

            internal const string VN30 = "VN30";
            internal const string GB05 = "GB05";
            internal const string GB10 = "GB10";

            internal const string TemplateCodeListVN30 = "TemplateCodeListVN30";
            internal const string TemplateCodeListGB05 = "TemplateCodeListGB05";
            internal const string TemplateCodeListGB10 = "TemplateCodeListGB10";
            internal const string TemplateCodeListAll = "TemplateCodeListAll";

            internal const string IsTypePasswordOneTime = "IsTypePasswordOneTime";

            internal const string IsCheckNavBarBottom = "IsCheckNavBarBottom";

            /// <summary>
            /// String flags, "T" and "F", rather than bool, so stored values are compared as text.
            /// </summary>
            internal const string True = "T";
            internal const string False = "F";

            public static string TypeNotiFu { get; } = "TypeFu";

            public static string TypeNotiTra { get; } = "TypeTra";
            internal const string AllTemplateCodeList = "AllTemplateCodeList";

            public static string SessionLost = "SessionLost";

            /// <summary>
            /// Ten codes; "8000", "8500" and "9000" also appear in NotiTypeHasUrl, while "9100",
            /// "9200" and "9300" appear only there.
            /// </summary>
            public static string[] TypeNoti = { "1", "2", "3", "8000", "8500", "9000" , "2000", "2001", "6000", "6001" };

            internal static string NotificationParameter = "NotiPage";
            /// <summary>
            /// Realm database file name, separate from the SQLite file named by
            /// AppSettings.SQLiteDataSource.
            /// </summary>
            internal static string DatabaseLocalRealm = "GalraVo.realm";

            /// <summary>
            /// Source codes per platform; both differ from AppSettings.OrderSource ("MA_I").
            /// </summary>
            internal static string TradingSource_Android = "MA_FA";

            internal static string TradingSource_iOS = "MA_FI";

            /// <summary>
            /// Order-type codes as plain upper-case strings; unlike the const LOOrder, these are
            /// static fields.
            /// </summary>
            internal static string CMSOrder = "CMS";
            internal static string AtoOrder = "ATO";
            internal static string AtcOrder = "ATC";
            internal static string MakOrder = "MAK";
            internal static string ClosedOrder = "CLOSED";
            internal static string MtlOrder = "MTL";
            internal static string MokOrder = "MOK";
            internal static string Top1Order = "TOP1";
            internal static string Top2Order = "TOP2";
            internal static string Top3Order = "TOP3";

            /// <summary>
            /// Composite format strings with three placeholders; string.Format throws
            /// FormatException if given fewer than three arguments. In "{0}F" the F is literal
            /// text, so an argument of "123" gives "123F". The other three templates share the same
            /// shape.
            /// </summary>
            internal static string TransferInfo_Type_1 = "EzFutures_TK {0}F - {1}: Nop {2} VND vao TK phai sinh FENNEVO (tu CKCS)";
            internal static string TransferInfo_Type_2 = "EzFutures_TK {0}F - {1}: Nop {2} VND vao TK ky quy VSD (tu TK phai sinh FENNEVO)";
            internal static string TransferInfo_Type_3 = "EzFutures_TK {0}F - {1}: Rut {2} VND tu TK ky quy VSD ve TK phai sinh FENNEVO";
            internal static string TransferInfo_Type_4 = "EzFutures_TK {0}F - {1}: Rut {2} VND tu TK phai sinh FENNEVO ve CKCS";

            /// <summary>
            /// Fixed receiving-side transfer details; Transfer_BankTrans, Transfer_BankRcvAdd and
            /// Transfer_RcvClearCode hold the same string.
            /// </summary>
            internal static string Transfer_RcvName = "Công ty cổ phần chứng khoán Example";
            internal static string Transfer_RcvAcc = "000000000000";
            internal static string Transfer_BankRcv = "Ngân Hàng Công Thương - Vietinbank";
            internal static string Transfer_BankRcvBranch = "CN Chương Dương";
            internal static string Transfer_BankRcvProvince = "TP.HN";
            internal static string Transfer_BankTrans = "01201005";
            internal static string Transfer_BankTransAdd = "FENNEVO - TK KÝ QUỸ GD EZFUTURE";
            internal static string Transfer_BankRcvAdd = "01201005";
            internal static string Transfer_RcvClearCode = "01201005";



            internal static int QuantityStep = 1;

            /// <summary>
            /// Stored as a double, so 0.1 has no exact binary value and repeated addition drifts.
            /// For example, 0.1 + 0.2 gives 0.30000000000000004, so stepped prices can differ from
            /// the decimal expected unless rounded.
            /// </summary>
            internal static double UnitPriceStep = 0.1;

            internal static string RequestChangeTabPlaceOrder = "RequestChangeTabPlaceOrder";
            internal static string RequestDownPopup = "DownPopup";

            internal static int OrderLimit = 500;

            internal static string RecentlyQuantityString = "RecentlyQuantityString";

            internal static string RequestWaitingReloadSymbolList = "RequestWaitingReloadSymbolList";

            internal static string RequestListPending = "RequestListPending";

            internal static string UpdateSystemPopup = "UpdateSystemPopup";

            internal static int TimerMoneyBar = 45;

            /// <summary>
            /// The same comma-bounded form as IndexesNameDefault; the real-time and out-of-time
            /// sets share no letter, so one status code can't match both.
            /// </summary>
            internal static string MarketStatusOnRealtime = ",G,J,P,O,F,A,C,";

            internal static string MarketStatusOnOutTime = ",K,I,Z,";
        }

        /// <summary>
        /// Return indexes corresponse to FuturesGateway .
        /// </summary>
        public class FutureGatewayDictionary
        {
            /// <summary>
            /// Does nothing; every member of this class is static.
            /// </summary>
            public FutureGatewayDictionary()
            {
            }
            /// <summary>
            /// Zero-based positions of fields in one gateway row, with 0 to 28 each used once. The
            /// bid levels run 3, 2, 1 before MatchPrice and the ask levels 1, 2, 3 after it, so
            /// level 1 on both sides sits next to the match price.
            /// </summary>
            internal static int StockCode = 0;

            internal static int RefPrice = 1;

            internal static int CeilingPrice = 2;

            internal static int FloorPrice = 3;

            internal static int BuyPrice3 = 4;

            internal static int BuyQty3 = 5;

            internal static int BuyPrice2 = 6;

            internal static int BuyQty2 = 7;

            internal static int BuyPrice1 = 8;

            internal static int BuyQty1 = 9;

            internal static int MatchPrice = 10;

            internal static int MatchQty = 11;

            internal static int Change = 12;

            internal static int ChangePct = 13;

            internal static int SellPrice1 = 14;

            internal static int SellQty1 = 15;

            internal static int SellPrice2 = 16;

            internal static int SellQty2 = 17;

            internal static int SellPrice3 = 18;

            internal static int SellQty3 = 19;

            internal static int TotalQty = 20;

            internal static int OpenPrice = 21;

            internal static int HighestPrice = 22;

            internal static int LowestPrice = 23;

            internal static int OpenInterest = 24;

            internal static int MaturityDate = 25;

            internal static int ForeignBuy = 26;

            internal static int ForeignSell = 27;

            /// <summary>
            /// Diff is -1, outside the row, so no row element can be read at this position;
            /// indexing an array with it throws IndexOutOfRangeException.
            /// </summary>
            internal static int Diff = -1;

            internal static int Status = 28;
        }

        /// <summary>
        /// Navigation parameter and message names. ClientCode, SessionToken and Language hold the
        /// same strings as their namesakes in AccountConstants and AppSettings, so any of them
        /// addresses the same key.
        /// </summary>
        public class ParameterConstant
        {
            internal static string ClientCode = "ClientCode";

            internal static string SessionToken = "SessionToken";

            internal static string Language = "Language";

            internal static string DetailOrder = "DetailOrder";

            internal static string UnfocusEntry = "UnfocusEntry";

            internal static string OverViewParameter = "OverviewPage";

            internal static string WatchlistParameter = "WatchlistPage";

            internal static string OrderPageInvalidInputQuantity = "OrderPageInvalidInputQuantity";

            internal static string OrderpageRequestFocusPassword = "OrderpageRequestFocusPassword";

            internal static string OrderpageRequestFocusQuantity = "OrderpageRequestFocusQuantity";

            /// <summary>
            /// Holds the same string as AppCenterConstants.ForceStartTimer, so a message sent under
            /// either name is the same message.
            /// </summary>
            internal const string ForceStartTimer = "ForceStartTimer";

            internal const string ForceStopTimer = "ForceStopTimer";

            internal static string BackToOverviewPage = "BackToOverviewPage";

            internal static string BackToHomeWithReloadWatchlist = "BackToHomeWithReloadWatchlist";

            internal static string RefreshIndexDataWatchList = "RefreshIndexDataWatchList";

            internal static string RefreshIndexDataOverview = "RefreshIndexDataOverview";

            internal static string BackToHomeReloadAll = "BackToHomeReloadAll";

            internal static string OverviewToWatchlist = "OverviewToWatchlist";

            internal static string IsLogin = "IsLogin";
            internal static string EndDate = "EndDate";
            internal static string StartDate = "StartDate";
            internal static string Date = "Date";
            internal static string ResetDate = "ResetDate";

            internal static string RefreshDataPlaceOrder = "RefreshDataPlaceOrder";

            internal static string ReceivedNotification = "ReceivedNotification";

            internal const string OrderTemplateModel = "OrderTemplateModel";

            internal const string ModifyOrderTemplateIsBuy = "ModifyOrderTemplateIsBuy";
            internal const string ConditionOrderFocusPassword = "ConditionOrderFocusPassword";

            internal const string RequestFocusActivateTriggerPrice = "RequestFocusActivateTriggerPrice";

            internal const string StockCodeOrderTemplate = "StockCodeOrderTemplate";

            internal const string OrderTemplateRequestFocusQuantity = "OrderTemplateRequestFocusQuantity";

            internal const string OrderTemplateRequestFocusPrice = "OrderTemplateRequestFocusPrice";

            internal const string OrderTemplateRequestFocusSellPrice = "OrderTemplateRequestFocusSellPrice";

            internal const string OrderTemplateRequestFocusBuyPrice = "OrderTemplateRequestFocusBuyPrice";

            internal const string OrderTemplateRequestFocusTriggerPrice = "OrderTemplateRequestFocusTriggerPrice";

            internal const string CheckListTemplateOrder = "CheckListTemplateOrder";

            internal const string TradingPasswordOneTimeIsValidated = "TradingPasswordOneTimeIsValidated";
        }

        /// <summary>
        /// A per-platform delay read as a static double; the Android value (2000) is four times the
        /// iOS value (500).
        /// </summary>
        public class AndroidPlatformSpecifiedConstants
        {
            public AndroidPlatformSpecifiedConstants()
            {
            }
            internal static double InitializeContentPageDelay = 2000;
        }
      
        public class iOSPlatformSpecifiedConstants
        {
            public iOSPlatformSpecifiedConstants()
            {
            }
            internal static double InitializeContentPageDelay = 500;
        }

        /// <summary>
        /// Development addresses. Many entries equal those in UrlConstants_Production, so switching
        /// environment changes only the ones that differ, such as the account, price-board and
        /// gateway hosts, the provider paths and the package name.
        /// </summary>
        public class UrlConstants_Development
        {
            internal const string TopRuntimeInfoUrl = "http://priceboard-dev.broker.example/g5gliveprice/fennevo/";
            internal const string TransactionPassMobile = "http://accounts-dev.broker.example/OptionsPassword?d=mobile";
            internal const string AdminTokenMobile = "http://accounts-dev.broker.example/rsa?d=mobile";
            internal const string ChangePasswordMobile = "http://accounts-dev.broker.example/account/changePassword?d=mobile";
            internal const string DateTimeNowUri = "http://priceboard-dev.broker.example/sg/api/gateway/v1/check_time";

            public const string FuturesGateway = "https://futures-dev.broker.example/fg/";
            public const string StockGateway = "http://trade-dev.broker.example/sg/";
            public const string LivePriceGateway = "https://gateway.broker.example/hnx/data.ashx/";
            public const string ChartApi = "https://chart.broker.example/chart3api";
            public const string ChartHub = "https://chart.broker.example/chart3r/TAChartHub";
            internal const string MarketStatusUrl = "https://futures.broker.example/hnx/data.ashx";

            internal const string InfoServiceUrlREST = "https://gateway.broker.example/g5gliveprice/fennevo/";
            internal const string S5GSignalRHubUrl = "https://futures.broker.example/hnx/signalr/hubs";
            public const string S5GSignalRHub_HoUrl = "https://futures.broker.example/hsx/signalr/hubs";
            internal const string PutThroughHSXServiceUrlREST = "https://gateway.broker.example/hsx/data.ashx";
            internal const string PutThroughHNXServiceUrlREST = "https://gateway.broker.example/hnx/data.ashx";
            internal const string InfoDerivativesServiceUrlREST = "https://gateway.broker.example/hnx/data.ashx";
            internal const string ClientIpInfoUrl = "https://api.ipify.org";
            internal const string ForgotPasswordUrl = "https://accounts.broker.example/forgotpassword";
            public const string HelpUrl = "http://www.broker.example/ho-tro-khach-hang/giao-dich-chung-khoan-phai-sinh/huong-dan-su-dung-dich-vu/galravo/";
            internal const string RegisterUrl = "http://open.broker.example";
            public const string FeedbackUrl = "http://accounts-dev.broker.example/Account/Comment?d=mobile";
            public const string AccountInfoUrl = "http://accounts-dev.broker.example";
            public const string AccountInfoUrlMobile = "http://accounts-dev.broker.example/home?s=70&d=mobile";
            public const string ChangePassWordAccountUrl = "http://accounts-dev.broker.example/account/changePassword";
            public const string ChangePassWordAccountFirstUrl = "http://accounts-dev.broker.example/account/changePasswordOption?d=mobile";
            internal const string InfoServiceUrlREST_HO = "https://trade.broker.example/hsx/data.ashx";

            internal const string IndexServiceHNX = "https://gateway.broker.example/hnx/data.ashx?s=index";
            internal const string IndexServiceHSX = "https://gateway.broker.example/hsx/data.ashx?s=index";

            /// <summary>
            /// Android content-provider URIs; the development authorities include "dev" parts, so
            /// development and production builds resolve different providers.
            /// </summary>
            public const string TradingProviderPath = "content://com.fennevo.lorbetiav2.dev.AccountDevProvider/accounts";
            public const string FuturesProviderPath = "content://com.fennevo.welvivel.dev.AccountDevProvider/accounts";

            /// <summary>
            /// Differs from the production package name only by the ".dev" suffix.
            /// </summary>
            public const string FuturesPackageName = "com.fennevo.galravo.dev";
        }

        /// <summary>
        /// Production addresses. This class also defines ChartServiceUrlREST, NewsServiceUrlREST
        /// and ChartUrl, which the development class lacks, so a ternary choosing between the two
        /// classes by AppEnvironment can't reach them.
        /// </summary>
        public class UrlConstants_Production
        {
            internal const string TopRuntimeInfoUrl = "https://priceboard.broker.example/g5gliveprice/fennevo/";
            internal const string TransactionPassMobile = "https://accounts.broker.example/OptionsPassword?d=mobile";
            internal const string AdminTokenMobile = "https://accounts.broker.example/rsa?d=mobile";
            internal const string ChangePasswordMobile = "https://accounts.broker.example/account/changePassword?d=mobile";
            internal const string DateTimeNowUri = "https://trade.broker.example/sg/api/gateway/v1/check_time";

            public const string FuturesGateway = "https://futures.broker.example/fg/";
            public const string StockGateway = "https://trade.broker.example/sg/";
            public const string LivePriceGateway = "https://gateway.broker.example/hnx/data.ashx/";
            public const string ChartApi = "https://chart.broker.example/chart3api";
            public const string ChartHub = "https://chart.broker.example/chart3r/TAChartHub";
            internal const string MarketStatusUrl = "https://futures.broker.example/hnx/data.ashx";

            internal const string ChartServiceUrlREST = "https://trade3.broker.example/GateWAYDEV/history/";
            internal const string NewsServiceUrlREST = "https://gateway.broker.example/news/api/gateway/v1/mobile/list";

            internal const string InfoServiceUrlREST = "https://gateway.broker.example/g5gliveprice/fennevo/";
            internal const string S5GSignalRHubUrl = "https://futures.broker.example/hnx/signalr/hubs";
            public const string S5GSignalRHub_HoUrl = "https://futures.broker.example/hsx/signalr/hubs";
            internal const string PutThroughHSXServiceUrlREST = "https://gateway.broker.example/hsx/data.ashx";
            internal const string PutThroughHNXServiceUrlREST = "https://gateway.broker.example/hnx/data.ashx";
            internal const string InfoDerivativesServiceUrlREST = "https://gateway.broker.example/hnx/data.ashx";
            internal const string ClientIpInfoUrl = "https://api.ipify.org";
            internal const string ForgotPasswordUrl = "https://accounts.broker.example/forgotpassword";
            public const string HelpUrl = "http://www.broker.example/ho-tro-khach-hang/giao-dich-chung-khoan-phai-sinh/huong-dan-su-dung-dich-vu/galravo/";
            internal const string RegisterUrl = "http://open.broker.example";
            public const string FeedbackUrl = "https://accounts.broker.example/Account/Comment?d=mobile";
            public const string AccountInfoUrl = "https://accounts.broker.example";
            public const string AccountInfoUrlMobile = "https://accounts.broker.example/home?s=70&d=mobile";
            public const string ChangePassWordAccountUrl = "https://accounts.broker.example/account/changePassword";
            public const string ChangePassWordAccountFirstUrl = "https://accounts.broker.example/account/changePasswordOption?d=mobile";
            public const string ChartUrl = "https://futures.broker.example/chart3api/getderivativescode";
            internal const string InfoServiceUrlREST_HO = "https://trade.broker.example/hsx/data.ashx";

            internal const string IndexServiceHNX = "https://gateway.broker.example/hnx/data.ashx?s=index";
            internal const string IndexServiceHSX = "https://gateway.broker.example/hsx/data.ashx?s=index";

            public const string TradingProviderPath = "content://com.fennevo.lorbetiav2.AccountProvider/accounts";
            public const string FuturesProviderPath = "content://com.fennevo.welvivel.AccountProvider/accounts";

            public const string FuturesPackageName = "com.fennevo.galravo";
        }

        /// <summary>
        /// Messages sent when the app comes back to the foreground.
        /// </summary>
        public static class AppCenterConstants
        {
            public const string ForceStartTimer = "ForceStartTimer";
        }

        public static class MoneyTransferConstants
        {
            /// <summary>The navigation parameter holding the transfer type, "1" to "4".</summary>
            public const string TransType = "TransType";
        }

        /// <summary>
        /// Names of navigation parameters, held as consts so they can serve as case labels in a
        /// switch.
        /// </summary>
        public static class NavigationParameter
        {
            public const string IsLogOut = "IsLogOut";
            public const string IsSessionExpired = "IsSessionExpired";
            public const string OnAppStart = "OnAppStart";
        }
    }
}

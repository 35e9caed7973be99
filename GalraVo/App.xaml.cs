using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models;
using GalraVo.Models.Enums;
using GalraVo.Services.Account;
using GalraVo.Services.Cache;
using GalraVo.Services.CacheFG;
using GalraVo.Services.Chart;
using GalraVo.Services.Database;
using GalraVo.Services.DateTimes;
using GalraVo.Services.Index;
using GalraVo.Services.MarketStatus;
using GalraVo.Services.Notification;
using GalraVo.Services.Order;
using GalraVo.Services.Price;
using GalraVo.Services.PushQuoteService;
using GalraVo.Services.Report;
using GalraVo.Services.RequestProvider;
using GalraVo.Services.RestApiService;
using GalraVo.Services.Transfer;
using GalraVo.Services.UpdateSystem;
using GalraVo.Services.Version;
using GalraVo.ViewModels.AccountManagement;
using GalraVo.ViewModels.Login;
using GalraVo.ViewModels.Order;
using GalraVo.ViewModels.Order.ModifyOrder;
using GalraVo.ViewModels.OrderHistory;
using GalraVo.ViewModels.TodayOrders;
using GalraVo.Views;
using GalraVo.Views.Order;
using GalraVo.Views.Order.ModifyOrder;
using GalraVo.Views.OrderHistory;
using GalraVo.Views.TodayOrders;
using GalraVo.Views.AccountManagement;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo
{
    public partial class App : PrismApplication
    {
        public static bool IsViewChartStockDetail;
        public static bool IsBackToHomeReloadIndex;
        public static bool IsActiveAccountManagementPage;
        public static bool IsActiveTodayOrdersPage;
        public static bool IsActiveOrderHistoryPage;
        public static bool IsActiveNotiPage;
        public static bool IsHidden;
        /// <summary>The payload of a tapped push notification, opened once the Overview shows.</summary>
        public static object DataNotification;
        public static CookieCollection CookieCollection;
        /// <summary>The installed version, read from the platform when the app starts.</summary>
        public static string AppVersion;
        /// <summary>The push service's id of this device.</summary>
        public static string DeviceIdPlayer;

        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        /// <summary>Opens the notification page from outside any page.</summary>
        public INavigationService NavigationNoti => NavigationService;
        public Page CurrentShowPage { get; set; }
        public CurrentPage Page { get; set; }
        public bool IsWatchlist { get; set; }
        /// <summary>True while a login is in progress.</summary>
        public bool IsStatusLogin { get; set; }
        /// <summary>The view model of the page in front.</summary>
        public object Vm { get; set; }

        /// <summary>The session is lost: the alert, then the login page.</summary>
        public Task NavigationLogin() => ErrorCodeHelper.ExecuteErrorLoseSession(NavigationService);

        /// <summary>The gateway asks for the first-login password change.</summary>
        public Task NavigationChangePwPage() => ErrorCodeHelper.ExecuteChangePassWordFirst(NavigationService);

        /// <summary>The gateway announces maintenance: its notice shows over the app.</summary>
        public Task DisplayPopupShovel(UpdateSystemModel updateSystem) => ShovelHelper.DisplayPopupShovel(NavigationService, updateSystem);

        protected override async void OnInitialized()
        {
            InitializeComponent();

            var properties = Container.Resolve<IPropertyService>();
            var languageId = properties.Exists("Language") ? properties.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
            var language = AppSettings.LanguageList.FirstOrDefault(l => l.Id == languageId) ?? AppSettings.LanguageVI;
            LocalizationResourceHelper.SetCulture(new CultureInfo(language.CultureName));
            AppVersion = DependencyService.Get<DependencyServices.IHandleLastestVersion>().GetInstalledVersionNumber();
            TimeRunHelpers.UpdateTimeRun();
            Xamarin.Essentials.Connectivity.ConnectivityChanged += OnConnectivityChanged;

            await NavigationService.NavigateAsync("LoginPage");
        }

        /// <summary>The phone's network goes off: the network notice shows over the app until it is back.</summary>
        private async void OnConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            var up = e.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
            MessagingCenter.Send(this, up ? AppSettings.NetworkUpMessaging : AppSettings.NetworkDownMessaging);
            var notice = Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.OfType<Views.Global.NetworkErrorPopupPage>().FirstOrDefault();
            if (!up && notice == null)
                await NavigationService.NavigateAsync("NetworkErrorPopupPage");
            else if (up && notice != null)
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(notice);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IPropertyService, PropertyService>();
            containerRegistry.RegisterSingleton<ITranslateService, TranslateService>();
            containerRegistry.RegisterSingleton<IRequestProvider, RequestProvider>();
            containerRegistry.RegisterSingleton<IRequestProviderFG, RequestProviderFG>();
            containerRegistry.RegisterSingleton<IRestSharpProvider, RestSharpProvider>();
            containerRegistry.RegisterSingleton<IAccountService, AccountService>();
            containerRegistry.RegisterSingleton<INotificationService, NotificationService>();
            containerRegistry.RegisterSingleton<IVersionService, VersionService>();
            containerRegistry.RegisterSingleton<ICacheService, CacheService>();
            containerRegistry.RegisterSingleton<ICacheFGService, CacheFGService>();
            containerRegistry.RegisterSingleton<ICacheUpdateSystemService, CacheUpdateSystemService>();
            containerRegistry.RegisterSingleton<IDatabaseService, RealmDatabaseService>();
            containerRegistry.RegisterSingleton<IDateTimeService, DateTimeService>();
            containerRegistry.RegisterSingleton<IOrderService, OrderService>();
            containerRegistry.RegisterSingleton<IOrderTemplateService, OrderTemplateService>();
            containerRegistry.RegisterSingleton<IReportService, ReportService>();
            containerRegistry.RegisterSingleton<ITransferService, TransferService>();
            containerRegistry.RegisterSingleton<IChartService, ChartService>();
            containerRegistry.RegisterSingleton<IIndexService, IndexService>();
            containerRegistry.RegisterSingleton<IMarketStatusService, MarketStatusService>();
            containerRegistry.RegisterSingleton<IInfoService, InfoService>();
            containerRegistry.RegisterSingleton<IInfoServiceHO, InfoServiceHO>();
            containerRegistry.RegisterSingleton<IPriceService, PriceServices>();
            containerRegistry.RegisterSingleton<IQuoteService, QuoteService>();
            containerRegistry.RegisterSingleton<IStockDataService, StockDataService>();
            containerRegistry.RegisterSingleton<IHaQuoteIndexService, HaQuoteIndexService>();
            containerRegistry.RegisterSingleton<IHoQuoteIndexService, HoQuoteIndexService>();
            containerRegistry.RegisterSingleton<IPushService, PushService>();

            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();

            // Notificaton, MoneyTransfer (with TransferHistory), Global, Login, Template, and the
            // settings and password web pages.
            containerRegistry.RegisterForNavigation<Views.Notificaton.NotiPage, ViewModels.Notificaton.NotiPageViewModel>("NotiPage");
            containerRegistry.RegisterForNavigation<Views.Notificaton.OrderNotiPage, ViewModels.Notificaton.OrderNotiPageViewModel>("OrderNotiPage");
            containerRegistry.RegisterForNavigation<Views.Notificaton.MoneyNotiPage, ViewModels.Notificaton.MoneyNotiPageViewModel>("MoneyNotiPage");
            containerRegistry.RegisterForNavigation<Views.Notificaton.SettingNotiPage, ViewModels.Notificaton.SettingNotiPageViewModel>("SettingNotiPage");
            containerRegistry.RegisterForNavigation<Views.MoneyTransfer.TransfersPage, ViewModels.MoneyTransfer.TransfersPageViewModel>("TransfersPage");
            containerRegistry.RegisterForNavigation<Views.MoneyTransfer.TransferDetailPage, ViewModels.MoneyTransfer.TransferDetailPageViewModel>(AppSettings.TransferDetailPage);
            containerRegistry.RegisterForNavigation<Views.MoneyTransfer.TransferHistory.MoneyTransferHisPage, ViewModels.MoneyTransfer.TransferHistory.MoneyTransferHisPageViewModel>(AppSettings.MoneyTransferHisPage);
            containerRegistry.RegisterForNavigation<Views.MoneyTransfer.TransferHistory.DetailTransferHisPage, ViewModels.MoneyTransfer.TransferHistory.DetailTransferHisPageViewModel>("DetailTransferHisPage");
            containerRegistry.RegisterForNavigation<Views.Global.NetworkErrorPopupPage, ViewModels.Global.NetworkErrorPopupPageViewModel>("NetworkErrorPopupPage");
            containerRegistry.RegisterForNavigation<Views.Global.UpdateSystemPopupPage, ViewModels.Global.UpdateSystemPopupPageViewModel>("UpdateSystemPopupPage");
            containerRegistry.RegisterForNavigation<Views.Login.ChangePassFirstPage2, ChangePassFirstPage2ViewModel>("ChangePassFirstPage2");
            containerRegistry.RegisterForNavigation<Views.Login.UpdateAppPage, UpdateAppPageViewModel>("UpdateAppPage");
            containerRegistry.RegisterForNavigation<Views.Template.CalendarPage, ViewModels.Template.CalendarPageViewModel>("CalendarPage");
            containerRegistry.RegisterForNavigation<Views.Home.SettingPage, ViewModels.Home.SettingPageViewModel>("SettingPage");
            containerRegistry.RegisterForNavigation<Views.PassWord.SettingPassWordPage, ViewModels.PassWord.SettingPassWordPageViewModel>("SettingPassWordPage");
            containerRegistry.RegisterForNavigation<Views.Login.ChangePassPage, ChangePassPageViewModel>("ChangePassPage");
            containerRegistry.RegisterForNavigation<Views.PassWord.ChangePassword, ViewModels.PassWord.ChangePasswordViewModel>("ChangePassword");
            containerRegistry.RegisterForNavigation<Views.PassWord.TransactionPassPage, ViewModels.PassWord.TransactionPassPageViewModel>("TransactionPassPage");
            containerRegistry.RegisterForNavigation<Views.PassWord.AdminTokenPage, ViewModels.PassWord.AdminTokenPageViewModel>("AdminTokenPage");
            containerRegistry.RegisterForNavigation<Views.Feedback.FeedbackPage, ViewModels.Feedback.FeedbackPageViewModel>("FeedbackPage");
            containerRegistry.RegisterForNavigation<Views.Login.AccountInfoPage, AccountInfoPageViewModel>("AccountInfoPage");

            // Views/Order (with Order/ModifyOrder), Views/OrderHistory, Views/TodayOrders
            containerRegistry.RegisterForNavigation<PlaceOrderPage, PlaceOrderPageViewModel>("PlaceOrderPage");
            containerRegistry.RegisterForNavigation<ModifyOrderPage, ModifyOrderPageViewModel>("ModifyOrderPage");
            containerRegistry.RegisterForNavigation<AddOrderTemplateView, AddOrderTemplateViewViewModel>("AddOrderTemplateView");
            containerRegistry.RegisterForNavigation<DetailOrderTemplateView, DetailOrderTemplateViewViewModel>("DetailOrderTemplateView");
            containerRegistry.RegisterForNavigation<DetailCancelPage, DetailCancelPageViewModel>("DetailCancelPage");
            containerRegistry.RegisterForNavigation<DetailModifyPage, DetailModifyPageViewModel>("DetailModifyPage");
            containerRegistry.RegisterForNavigation<DetailOrderPage, DetailOrderPageViewModel>(nameof(DetailOrderPage));
            containerRegistry.RegisterForNavigation<TodayOrdersPage, TodayOrdersPageViewModel>("TodayOrdersPage");
            containerRegistry.RegisterForNavigation<OrderHistoryPage, OrderHistoryPageViewModel>("OrderHistoryPage");
            containerRegistry.RegisterForNavigation<AccountManagementPage, AccountManagementPageViewModel>();
            containerRegistry.RegisterForNavigation<ClosePositionPage, ClosePositionPageViewModel>();
            // Views/Home, Views/Info (with Info/Index) and Views/Chart.
            containerRegistry.RegisterForNavigation<Views.Home.MainPage, ViewModels.Home.MainPageViewModel>("MainPage");
            containerRegistry.RegisterForNavigation<Views.Home.MainContentPage, ViewModels.Home.MainContentPageViewModel>("MainContentPage");
            containerRegistry.RegisterForNavigation<Views.Info.OverviewPage, ViewModels.Info.OverviewPageViewModel>("OverviewPage");
            containerRegistry.RegisterForNavigation<Views.Info.WatchlistPage, ViewModels.Info.WatchlistPageViewModel>("WatchlistPage");
            containerRegistry.RegisterForNavigation<Views.Info.StockDetailPage, ViewModels.Info.StockDetailPageViewModel>("StockDetailPage");
            containerRegistry.RegisterForNavigation<Views.Info.ChartStockDetailPage, ViewModels.Info.ChartStockDetailPageViewModel>("ChartStockDetailPage");
            containerRegistry.RegisterForNavigation<Views.Info.Index.IndexesPage, ViewModels.Info.Index.IndexesPageViewModel>("IndexesPage");
            containerRegistry.RegisterForNavigation<Views.Info.Index.IndexDetailPage, ViewModels.Info.Index.IndexDetailPageViewModel>("IndexDetailPage");
            containerRegistry.RegisterForNavigation<Views.Chart.ChartsPage, ViewModels.Chart.ChartsPageViewModel>("ChartsPage");
        }
    }
}

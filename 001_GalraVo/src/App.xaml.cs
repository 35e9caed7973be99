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
using GalraVo.ViewModels.Login;
using GalraVo.Views;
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
        public static string AppVersion = "1.0.0";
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

            await NavigationService.NavigateAsync("LoginPage");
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

            // Views/Home, Views/Info (with Info/Index) and Views/Chart.
            containerRegistry.RegisterForNavigation<Views.Home.MainPage, ViewModels.Home.MainPageViewModel>("MainPage");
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

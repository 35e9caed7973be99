using System.Globalization;
using System.Linq;
using System.Net;
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models.Enums;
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

            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
        }
    }
}

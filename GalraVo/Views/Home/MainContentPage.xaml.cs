/*
 * Hosts the app's main tabs and records itself as the current page. It tracks the selected tab as
 * a navigation page and passes navigation parameters to every tab. While it is on screen, it
 * listens for two App messages that each jump to a fixed tab and reset that tab's stack to its
 * root. It drops those subscriptions when it disappears. Static members expose the active
 * instance, whether it is showing, and the current tab's navigation stack.
 */
using GalraVo.Controls;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models.Enums;
using GalraVo.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainContentPage : CustomTabbedPage
    {
        App myApp;

        public static Page ContentPage;
        public static bool IsMainContent = false;

        public MainContentPage()
        {
            InitializeComponent();
            ContentPage = this;

            myApp = Application.Current as App;
            if (myApp != null)
            {
                myApp.Page = GalraVo.Models.Enums.CurrentPage.MainContent;
                myApp.CurrentShowPage = this;

            }

        }

        public static NavigationPage CurrentNavigationPage { get; private set; }

        protected override void OnCurrentPageChanged()
        {
            // Each tab child must be a NavigationPage, or this cast throws InvalidCastException.
            CurrentNavigationPage = (NavigationPage)CurrentPage;
            base.OnCurrentPageChanged();

        }

        public void OnNavigatingTo(INavigationParameters parameters)
        {
            // A child and its binding context each get Initialize only if they implement
            // IInitialize. Any others are skipped.
            foreach (var page in Children)
            {
                (page as IInitialize)?.Initialize(parameters);
                (page?.BindingContext as IInitialize)?.Initialize(parameters);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsMainContent = true;
            ContentPage = this;
            // Portrait is forced unless the stock chart detail view is in use.
            if (!App.IsViewChartStockDetail)
            {
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
            }
            MessagingCenter.Subscribe<App, INavigationParameters>(Application.Current as App, TradingConstants.RequestChangeTabPlaceOrder, async (s, param) =>
            {
                // Selects the third tab (index 2) and pops it to its root. It then hands the
                // parameters to the root page's view model, which must derive from ViewModelBase.
                CurrentPage = Children[2];
                var currentNavigationPage = (NavigationPage)CurrentPage;
                await currentNavigationPage.PopToRootAsync();
                ((currentNavigationPage.CurrentPage.BindingContext) as ViewModelBase).OnNavigatedTo(param);
            });
            MessagingCenter.Subscribe<App>(Application.Current as App, "NavigationTransfer", async (s) =>
            {
                // Selects the fifth tab (index 4) and resets its stack to the root page.
                CurrentPage = Children[4];
                await ((NavigationPage)CurrentPage).PopToRootAsync();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsMainContent = false;
            ContentPage = null;
            // Mirrors the subscriptions made in OnAppearing, so a later appearance does not leave
            // earlier handlers active.
            MessagingCenter.Unsubscribe<App>(Application.Current as App, "NavigationTransfer");
            MessagingCenter.Unsubscribe<App, INavigationParameters>(Application.Current as App, TradingConstants.RequestChangeTabPlaceOrder);
            MessagingCenter.Unsubscribe<App>(Application.Current as App, "RefreshIndexData");
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Width greater than height means landscape. For example, 800 by 400 with App.IsHidden
            // set hides MainView, while any portrait size shows it.
            if (width > height && App.IsHidden)
            {
                MainView.IsHidden = true;
            }
            else
            {
                MainView.IsHidden = false;
            }
        }
    }
}

/*
 * Popup page that moves keyboard focus to its price or quantity entry when the matching focus
 * message arrives. Handlers are registered in OnAppearing and removed in OnDisappearing, so they
 * run only while the page is shown.
 */
using GalraVo.Configurations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailModifyPage : PopupPage
    {
        public DetailModifyPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The App instance is the subscriber; with no source filter, a message from any App
            // sender triggers this.
            MessagingCenter.Subscribe<App>((App)Application.Current, AppConstants.StatusEntryFocus.FocusPrice, (sender) =>
            {
                // Focus runs on the UI thread; the null check skips an entry not yet created.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (entryPrice != null)
                        entryPrice.Focus();
                });
            });

            MessagingCenter.Subscribe<App>((App)Application.Current, AppConstants.StatusEntryFocus.FocusQuantity, (sender) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (entryQuantity != null)
                        entryQuantity.Focus();
                });
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Subscriber and message key must match OnAppearing, or the handlers stay registered
            // after the popup closes.
            MessagingCenter.Unsubscribe<App>((App)Application.Current, AppConstants.StatusEntryFocus.FocusPrice);
            MessagingCenter.Unsubscribe<App>((App)Application.Current, AppConstants.StatusEntryFocus.FocusQuantity);
        }
    }
}

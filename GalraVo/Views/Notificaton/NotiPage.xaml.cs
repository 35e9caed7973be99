/*
 * Shows the notification page and, on each appearance, locks the device to portrait, records in
 * the App whether the page is in the watch-list context, and on iOS sets its padding from the
 * safe-area insets. Taps on an item's BoxView and the hardware back button are passed to the bound
 * NotiPageViewModel, so that view model is expected as the BindingContext.
 */
using System;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models.Enums;
using GalraVo.Models.Notification;
using GalraVo.ViewModels.Notificaton;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Notificaton
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotiPage : ContentPage
    {
        public NotiPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Xamarin.Forms' Application: the iOSSpecific namespace has an Application too.
            var app = Xamarin.Forms.Application.Current as App;
            base.OnAppearing();
            // Called on every appearance, not just at construction, so portrait is reapplied
            // whenever the page comes back into view.
            DependencyService.Get<IOrientationHandler>().ForcePortrait();

            // The enum member is spelt WatchList.
            if (app.Page == CurrentPage.WatchList)
            {
                app.IsWatchlist = true;
            }
            else if (app.Page == CurrentPage.SettingNoti && app.IsWatchlist)
            {
                // Coming back from the notification settings page keeps an existing watch-list
                // flag; every other case clears it below.
                app.IsWatchlist = true;
            }
            else
            {
                app.IsWatchlist = false;
            }

            if (Device.RuntimePlatform == "iOS")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var safePadding = On<iOS>().SafeAreaInsets();

                    if (app.IsWatchlist)
                    {
                        // Only the top edge keeps a safe-area value: 40 in the watch-list context,
                        // otherwise the reported inset; the other three edges are zeroed.
                        safePadding.Top = 40;
                    }
                    safePadding.Bottom = 0;
                    safePadding.Left = 0;
                    safePadding.Right = 0;
                    Padding = safePadding;

                });
            }
        }

        private void ViewMaxLineLabel_OnTapped(object sender, EventArgs e)
        {
            // Each tapped BoxView carries its row's notification item as binding context, and that
            // item is what the command receives.
            var element = (sender as BoxView).BindingContext as NotiModelExtension;
            if (element != null)
            {
                var viewModel = BindingContext as NotiPageViewModel;

                if (viewModel != null)
                {
                    viewModel.ShowMaxLineLabelCommand.Execute(element);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as NotiPageViewModel).MenuBack();
            // Returning true stops the default back navigation, leaving MenuBack in the view model
            // to handle it.
            return true;
        }
    }
}

/*
 * Forces the device orientation for this chart page through the platform's IOrientationHandler
 * service. Each time the page appears it reapplies the stored orientation, and the rotate tap
 * flips that orientation. On Android, while the page is shown, it listens for the App's
 * "DisposeChart" message, blanks the chart's Symbol and forces portrait.
 */
using System;
using GalraVo.Controls;
using GalraVo.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Chart
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartsPage : ContentPage
    {
        private double previousWidth = 0.0;
        private double previousHeight = 0.0;
        /// <summary>
        /// Starts true, so the page first opens in landscape.
        /// </summary>
        private bool _isLandscape = true;

        public ChartsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLandscape(_isLandscape);
            if (Device.RuntimePlatform == "Android")
            {
                // Subscribed on each appearance and removed in OnDisappearing, so only a visible
                // page reacts.
                MessagingCenter.Subscribe<App>(this, "DisposeChart", (sender) =>
                {
                    // Runs on the main thread because it touches page content and orientation.
                    Device.BeginInvokeOnMainThread(() => {
                        var chart = this.Content.FindByName<ChartDetail>("Chart");
                        if (chart != null)
                        {
                            chart.Symbol = "";
                        }
                        // Leaves _isLandscape unchanged, so the next appearance restores the
                        // stored orientation.
                        SetLandscape(false);
                    });
                });
            }
        }

        void SetLandscape(bool isLandscape)
        {
            if (isLandscape)
            {
                DependencyService.Get<IOrientationHandler>().ForceLandscape();
            }
            else
            {
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App>(this, "DisposeChart");
        }

        private void RotateScreenTapped(object sender, EventArgs e)
        {
            _isLandscape = !_isLandscape;
            SetLandscape(_isLandscape);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                // A change in height alone leaves both stored values as they were.
                if (previousWidth != width)
                {
                    previousWidth = width;
                    previousHeight = height;
                }
            }
        }
    }
}

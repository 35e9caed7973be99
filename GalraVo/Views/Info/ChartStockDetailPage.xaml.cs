/*
 * Hosts the stock chart detail view in a page that forces landscape and sets
 * App.IsViewChartStockDetail while shown. The view is built once, half a second after
 * construction.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartStockDetailPage : ContentPage
    {
        double previousWidth = 0;
        double previousHeight = 0;
        public ChartStockDetailPage()
        {
            InitializeComponent();
            // Returning false stops the timer after its first tick, so only one
            // ChartStockDetailView is created.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                Content = new ChartStockDetailView();
                return false;
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.IsViewChartStockDetail = true;
            DependencyService.Get<GalraVo.Core.IOrientationHandler>().ForceLandscape();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            App.IsViewChartStockDetail = false;
            // Stops this page receiving App's DisposeChart message once it leaves the screen.
            MessagingCenter.Unsubscribe<App>(this, "DisposeChart");
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // WORKAROUND for iOS only
            // https://github.com/xamarin/Xamarin.Forms/issues/7168
            if (Device.RuntimePlatform == Device.iOS && previousWidth != width)
            {
                // On iOS, the size is recorded only when the width changes; a change in height
                // alone is not recorded.
                previousWidth = width;
                previousHeight = height;
            }
        }
    }
}

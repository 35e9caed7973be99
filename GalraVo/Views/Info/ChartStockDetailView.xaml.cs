/*
 * Displays the stock chart detail content. Its back tap clears App.IsViewChartStockDetail and
 * forces portrait, undoing what ChartStockDetailPage sets when it appears.
 */
using GalraVo.Controls;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChartStockDetailView : ContentView
    {
        public ChartStockDetailView()
        {
            InitializeComponent();
        }

        void GoBackTapped(object sender, EventArgs e)
        {
            App.IsViewChartStockDetail = false;
            DependencyService.Get<GalraVo.Core.IOrientationHandler>().ForcePortrait();
        }
    }
}

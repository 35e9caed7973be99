/*
 * Drives an index detail page whose tab view shows a chart in the first tab and three grids of top
 * stocks in the others. The grid lists are fetched from the view model only the first time their
 * tab is selected. OnAppearing caches the BindingContext in _viewModel, and Chart_PropertyChanged
 * does nothing until that has happened. On Android, a new chart Symbol replaces the first tab's
 * content with a freshly built chart. Expand collapses or restores the tab header and navigation
 * bar depending on whether MainView is visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalraVo.Controls;
using GalraVo.Core;
using Font = Xamarin.Forms.Font;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;

namespace GalraVo.Views.Info.Index
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexDetailPage
    {
        /// <summary>
        /// Stays false until the first OnAppearing, so the chart symbol is only pushed on later
        /// appearances, such as returning to the page.
        /// </summary>
        private bool _isFirst;
        private ViewModels.Info.Index.IndexDetailPageViewModel _viewModel;
        /// <summary>
        /// Last chart code applied by Chart_PropertyChanged, used to skip rebuilding the chart for
        /// the same code; cleared when the chart's symbol becomes empty.
        /// </summary>
        private string _symbolChar = "";

        public IndexDetailPage()
        {
            InitializeComponent();
            // Each grid gets its own GridStyle instance.
            DataGridUp.GridStyle = new GridStyle();
            DataGridDown.GridStyle = new GridStyle();
            DataGridMost.GridStyle = new GridStyle();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // A BindingContext of another type makes this cast throw, and the catch below
                // reports it to CrashesHelper.
                _viewModel = (ViewModels.Info.Index.IndexDetailPageViewModel) BindingContext;
                if (_isFirst == false)
                {
                    _isFirst = true;
                }
                else
                {
                    if (_viewModel != null)
                    {
                        var chart =
                            ((Element) TabView.Items[0].Content).FindByName<ChartDetail>("Chart");
                        if (chart != null)
                        {
                            chart.Symbol = _viewModel.IndexCodeForChart;
                        }
                    }
                }
                
                // Portrait is forced unless App.IsViewChartStockDetail is set.
                if (App.IsViewChartStockDetail == false)
                {
                    DependencyService.Get<IOrientationHandler>().ForcePortrait();
                }
            }
            catch (Exception e)
            {
                Helpers.CrashesHelper.TrackError(e);
            }
        }
        
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so it never pops this page.
            return true;
        }

        protected override void OnDisappearing()
        {
            if (((ViewModels.Info.Index.IndexDetailPageViewModel) BindingContext).IsRequestWhenBackHome)
            {
                // The App instance is the sender, so subscribers registered on App for
                // "IsRequestWhenBackHome" receive it.
                MessagingCenter.Send(Application.Current as App, "IsRequestWhenBackHome");
            }
            
            base.OnDisappearing();
        }

        /// <summary>
        /// This function will perform where the tab view selection changed.   
        /// </summary>       
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SelectionTabChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            var viewModel = (ViewModels.Info.Index.IndexDetailPageViewModel)BindingContext;
            if (viewModel == null)
            {
                return;
            }
            
            // Tab indexes 1, 2 and 3 pass codes "1", "2" and "3" to GetPriceOfTopStockCode; index
            // 0, the chart, loads nothing. A list is fetched only while it is null, so reselecting
            // a tab reuses it, and IsProcess is true while the fetch is awaited.
            switch (e.Index)
            {
                case 1:
                    if (viewModel.ListDataUp == null)
                    {
                        viewModel.IsProcess = true;
                        viewModel.ListDataUp = await viewModel.GetPriceOfTopStockCode("1");
                        viewModel.IsProcess = false;
                    }

                    break;

                case 2:
                    if (viewModel.ListDataDown == null)
                    {
                        viewModel.IsProcess = true;
                        viewModel.ListDataDown = await viewModel.GetPriceOfTopStockCode("2");
                        viewModel.IsProcess = false;
                    }

                    break;

                case 3:
                    if (viewModel.ListDataMostActive == null)
                    {
                        viewModel.IsProcess = true;
                        viewModel.ListDataMostActive = await viewModel.GetPriceOfTopStockCode("3");
                        viewModel.IsProcess = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// This function will perform where the label property is changed. 
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Label_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The helper gets the sender and event with null and false as its remaining arguments.
            Helpers.BackgroundColorChangerHelper.SetBackgroundColorChange(sender, e, null, false);
        }

        /// <summary>
        /// This function performs where the chart property will be change.   
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Chart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Symbol changes matter, and only after OnAppearing has set _viewModel.
            if (e.PropertyName != "Symbol")
            {
                return;
            }

            if (_viewModel == null)
            {
                return;
            }

            if (!(sender is ChartDetail chartDetail))
            {
                return;
            }

            // An empty symbol resets both the chart and _symbolChar, so the next non-empty code is
            // treated as new.
            if (string.IsNullOrEmpty(chartDetail.Symbol))
            {
                chartDetail.Symbol = "";
                _symbolChar = "";
                return;
            }

            if (_symbolChar.Equals(_viewModel.IndexCodeForChart))
            {
                return;
            }

            // The code is recorded before the platform check, so on other platforms it is
            // remembered but the chart is not rebuilt.
            _symbolChar = _viewModel.IndexCodeForChart.ToString();
            if (Device.RuntimePlatform != Device.Android ||
                chartDetail == null ||
                string.IsNullOrEmpty(chartDetail.Symbol))
            {
                return;
            }

            var chartView =
                TabView.Items[0];

            // A new chart is built with interval "D" and update frequency "5000", carrying the
            // recorded code, and replaces the first tab's content.
            var chart = new ChartDetail
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Symbol = _symbolChar,
                Interval = "D",
                UpdateFrequency = "5000"
            };

            chartView.Content = chart;
        }

        /// <summary>
        /// This function will perform where the screen is expanded, it will make full screen.   
        /// </summary>        
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Expand(object sender, EventArgs e)
        {
            // Expand does not change MainView.IsVisible itself; a hidden MainView sets
            // App.IsHidden, a tab height of 0 and no navigation bar, and a visible one restores a
            // tab height of 38 and the bar.
            if (!MainView.IsVisible)
            {
                App.IsHidden = true;
                TabView.TabHeight = 0;
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                App.IsHidden = false;
                TabView.TabHeight = 38;
                NavigationPage.SetHasNavigationBar(this, true);
            }
        }
    }
}

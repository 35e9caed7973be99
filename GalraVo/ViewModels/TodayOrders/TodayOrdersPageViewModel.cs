/*
 * Backs a two-tab page that lists today's orders (tab 0) and trade results (tab 1), both fetched
 * from the report service. Tab changes, tab activation, navigation and the "ForceStartTimer"
 * message all lead to RefreshData, which picks a loader by SelectedTab and uses busy flags to skip
 * a load while that tab is already loading. Pull-to-refresh goes through the two commands instead,
 * which load and then clear their pull flag. Load failures are tracked and shown as one alert,
 * unless another dialog or the login page is already showing.
 */
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using GalraVo.Resources;
using GalraVo.Services.Report;
using PropertyChanged;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism;
using Prism.Navigation;
using Prism.Services;
using GalraVo.Models;
using GalraVo.Helpers;
using GalraVo.ViewModels.Login;
using Xamarin.Forms;

namespace GalraVo.ViewModels.TodayOrders
{
    [AddINotifyPropertyChangedInterface]
    public class TodayOrdersPageViewModel : ViewModelBase, IActiveAware
    {
        readonly INavigationService _navigationService;
        private readonly IReportService _reportService;
        private IPropertyService _propertyService;
        readonly ITranslateService _translateService;
        private readonly IPageDialogService _pageDialogService;

        private ObservableCollection<TodayOrdersModel> _dataTodayOrder;
        private int _selectedTab;
        private bool _dataLoadMore;
        private int _currentLanguageId;
        private bool _dataLoading;
        private ObservableCollection<TradeResultModel> _dataTradeResult;
        private bool _isRefreshResult;
        private bool _isRefreshDataTodayOrder;

        /// <summary>
        /// While one of these is true, RefreshData skips the matching tab, so a pull and an
        /// automatic refresh don't fetch at the same time; the commands set them back to false when
        /// their load finishes.
        /// </summary>
        private bool _isPullToRefreshOrder;
        private bool _isPullToRefreshTradingResult;

        /// <summary>
        /// Starts true on each navigation and becomes false when the page is opened with the
        /// notification parameter.
        /// </summary>
        private bool _hasNavigationBar;

        public bool HasNavigationBar
        {
            get => _hasNavigationBar;
            set => SetProperty(ref _hasNavigationBar, value);
        }

        public TodayOrdersPageViewModel(INavigationService navigationService, IReportService reportService,
            IPropertyService propertyService, ITranslateService translateService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _navigationService = navigationService;
            _reportService = reportService;
            _propertyService = propertyService;
            _translateService = translateService;
            _pageDialogService = pageDialogService;

            // Command cannot await, so these lambdas run without a caller waiting; the service
            // calls inside the loaders have their own try/catch.
            GetDataTabTodayOrdersCommand = new Command(async () => await GetDataTabTodayOrders());
            GetDataTabTradeResultCommand = new Command(async () => await GetDataTabTradeResult());
            // Set current tab selected
            SelectedTab = 0;
        }

        /// <summary>
        /// Fires to refresh data (when tab changed | tab actived again | tab screen appearing again)
        /// </summary>
        private async void RefreshData()
        {
            // RefreshData is async void and nothing awaits it, so this catch is the last place its
            // exceptions are handled.
            try
            {
                switch (SelectedTab)
                {
                    case 0:// Tab Today orders selected
                        // Skip if an automatic or pull refresh of orders is already running; the
                        // flag is set before the await so a second call made during the fetch
                        // returns here.
                        if (IsRefreshDataTodayOrder || IsPullToRefreshOrder) return;
                        IsRefreshDataTodayOrder = true;
                        await GetDataOrders();
                        IsRefreshDataTodayOrder = false;
                        break;
                    case 1:
                        // Tab Trading results selected
                        if (!IsRefreshResult && !IsPullToRefreshTradingResult)
                        {
                            IsRefreshResult = true;
                            await GetDataTradingResult();
                            IsRefreshResult = false;
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                exception.TrackError();
            }
        }

        public event EventHandler IsActiveChanged;

        public int SelectedTab
        {
            get => _selectedTab;
            // SetProperty runs RefreshData only when the value actually changes. Setting 0 in the
            // constructor matches the field's default and loads nothing; switching to 1 loads
            // trade results.
            set => SetProperty(ref _selectedTab, value, RefreshData);
        }

        public bool DataLoading
        {
            get => _dataLoading;
            set => SetProperty(ref _dataLoading, value);
        }

        public bool DataLoadMore
        {
            get => _dataLoadMore;
            set => SetProperty(ref _dataLoadMore, value);
        }

        public ObservableCollection<TodayOrdersModel> DataTodayOrder
        {
            get => _dataTodayOrder;
            set => SetProperty(ref _dataTodayOrder, value);
        }

        public ObservableCollection<TradeResultModel> DataTradeResult
        {
            get => _dataTradeResult;
            set => SetProperty(ref _dataTradeResult, value);
        }

        public bool IsRefreshResult
        {
            get => _isRefreshResult;
            set => SetProperty(ref _isRefreshResult, value);
        }

        public bool IsRefreshDataTodayOrder
        {
            get => _isRefreshDataTodayOrder;
            set => SetProperty(ref _isRefreshDataTodayOrder, value);
        }

        public bool IsPullToRefreshOrder
        {
            get => _isPullToRefreshOrder;
            set => SetProperty(ref _isPullToRefreshOrder, value);
        }

        public bool IsPullToRefreshTradingResult
        {
            get => _isPullToRefreshTradingResult;
            set => SetProperty(ref _isPullToRefreshTradingResult, value);
        }

        private bool _isActive;

        public bool IsActive
        {
            get => _isActive;
            // Set by Prism when the hosting tab becomes active or inactive; IsActiveChange runs
            // only on a real change.
            set => SetProperty(ref _isActive, value, IsActiveChange);
        }

        public Command GetDataTabTodayOrdersCommand { get; set; }

        public Command GetDataTabTradeResultCommand { get; set; }

        private async Task GetDataTabTodayOrders()
        {
            await GetDataOrders();
            // Clearing the flag after the load lets RefreshData handle this tab again.
            IsPullToRefreshOrder = false;
        }

        /// <summary>
        /// Get data today orders
        /// </summary>
        private async Task GetDataOrders()
        {
            // With no stored "Language" value, this uses AppSettings.LanguageVI.Id.
            _currentLanguageId = _propertyService.Exists("Language") ? _propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;

            // Get today order
            try
            {
                var todayOrders = await _reportService.GetTodayOrdersAsync();
                // A null result leaves the existing list on screen.
                if (todayOrders != null)
                {
                    // A new collection replaces the whole list with one property change, not one
                    // change per item.
                    DataTodayOrder = new ObservableCollection<TodayOrdersModel>(todayOrders);
                }
            }
            catch (Exception exception)
            {
                exception.TrackError();
                // These static flags keep this alert from stacking on an error dialog or the login
                // page that is already showing.
                if (!ErrorCodeHelper.IsAppearingDialog && !LoginPageViewModel.IsAppearingLogin)
                {
                    await _pageDialogService.DisplayAlertAsync(_translateService.Translate("1001"), AppResources._1110, "OK");
                }
            }
        }

        public async Task GetDataTabTradeResult()
        {
            await GetDataTradingResult();
            IsPullToRefreshTradingResult = false;
        }

        private async Task GetDataTradingResult()
        {
            // Runs on a worker thread; DataTradeResult is assigned and the alert is shown on the
            // UI thread.
            await Task.Run(async () =>
            {
                try
                {
                    var tradingResults = await _reportService.GetTradeResultAsync();
                    if (tradingResults != null)
                    {
                        // BeginInvokeOnMainThread queues the assignment and returns right away, so
                        // this method, and IsRefreshResult in RefreshData, can finish before the
                        // list is updated.
                        Device.BeginInvokeOnMainThread(() => DataTradeResult = new ObservableCollection<TradeResultModel>(tradingResults));
                    }
                }
                catch (Exception exception)
                {
                    exception.TrackError();
                    if (!ErrorCodeHelper.IsAppearingDialog && !LoginPageViewModel.IsAppearingLogin)
                    {
                        Device.BeginInvokeOnMainThread(async () => await _pageDialogService.DisplayAlertAsync(_translateService.Translate("1001"), AppResources._1110, "OK"));
                    }
                }
            });
        }

        #region -- Overrides --

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Reset here so App can tell whether this page is currently shown.
            App.IsActiveTodayOrdersPage = false;
        }

        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            HasNavigationBar = true;
            // Opened from a notification, the page is shown without its navigation bar.
            if (parameters.ContainsKey(TradingConstants.NotificationParameter))
            {
                HasNavigationBar = false;
            }

            // A "page" key opens the trade results tab. OnNavigatingTo runs before OnNavigatedTo,
            // so this change already starts a trade results load.
            if (parameters.ContainsKey("page"))
            {
                SelectedTab = 1;
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            App.IsActiveTodayOrdersPage = true;
            // Orders are always loaded on arrival; when SelectedTab is 0, RefreshData then fetches
            // orders a second time.
            await GetDataTabTodayOrders();
            RefreshData();
        }

        #endregion

        private void IsActiveChange()
        {
            if (IsActive)
            {
                // The subscription is added on each activation and removed on deactivation.
                // Because IsActive only calls this method when its value changes, at most one
                // subscription exists at a time.
                MessagingCenter.Subscribe<App>(this, "ForceStartTimer", (App sender) =>
                {
                    RefreshData();
                });

                RefreshData();
            }
            else
            {
                // Without this, the message would keep refreshing a tab that is no longer active.
                MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
            }
        }
    }
}

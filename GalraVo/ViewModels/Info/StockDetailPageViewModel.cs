/*
 * Backs a stock detail screen: it holds the chosen stock code, a price-board object for that code,
 * the chart code lookup and a money bar sub-view-model, and turns taps into navigation or
 * prefilled order requests. OnNavigatingTo sets the code and records which menu layout the page
 * came from. OnNavigatedTo then loads the chart stock list, builds MoneyData, subscribes to the
 * App timer messages and fills StockObject through the stock data service. The money bar timer is
 * started and stopped from several places (bar toggle, App messages, activation changes, leaving,
 * Destroy), and StartTimer only starts it while the bar is flagged as open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Timers;
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Exceptions;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.Chart;
using GalraVo.Services.Database;
using GalraVo.Services.Price;
using GalraVo.Services.PushQuoteService;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Login;
using GalraVo.ViewModels.Sliders;
using Newtonsoft.Json;
using Prism;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Info
{
    public class StockDetailPageViewModel : ViewModelBase, IActiveAware
    {
        /// <summary>
        /// Created once in the constructor from the navigation, report and dialog services.
        /// </summary>
        private ShortCutViewModel _shortCutVM;
        private readonly INavigationService _navigationService;
        private readonly IPriceService _iPriceService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IChartService _chartService;
        private readonly IDatabaseService _databaseService;
        private readonly IPropertyService _propertyService;
        /// <summary>
        /// Tracks whether the money bar is open: it starts false, is flipped by
        /// MoneyVarVisibilityChange after the timer call, and is checked by StartTimer so forced
        /// starts do nothing while the bar is closed.
        /// </summary>
        private bool _moneyBarVisible;
        /// <summary>
        /// True means the chart is in its normal portrait size; ExpandChart flips it.
        /// </summary>
        private bool _expandchart = true;
        private bool _isExpander;
        /// <summary>
        /// 350 is the portrait chart height that ExpandChart restores when leaving landscape.
        /// </summary>
        private double _heightOfChart = 350;
        private MoneyBarViewModel _moneyDataModel;
        private string _stockCode;
        private StockPriceWatchlist stockObject;

        private List<string> listDataStock;
        private bool _isActive;
        /// <summary>
        /// Null until OnNavigatedTo loads it from the chart service, and StockCodeChart returns an
        /// empty string while it is null.
        /// </summary>
        private List<ChartObjDto> _listStockChart;

        private bool isProcess;

        /// <summary>
        /// True when the page was reached with the overview parameter and false with the watchlist
        /// parameter; it stays false if neither was given. It decides whether price taps switch
        /// tabs by message or push PlaceOrderPage, and it is passed to MoneyBarViewModel.
        /// </summary>
        private bool _checkMenuHorizontalPage;

        /// <summary>
        /// Read once in the constructor; it falls back to the Vietnamese id when no "Language"
        /// property is stored.
        /// </summary>
        private int _language;
        private bool _isConnectPushPrice;
        private IPushService _marketService;
        private IStockDataService _stockDataService;

        public ShortCutViewModel ShortCutVM
        {
            get { return _shortCutVM; }
            set
            {
                SetProperty(ref _shortCutVM, value);
            }
        }
        public StockPriceWatchlist StockObject
        {
            get => stockObject;
            set
            {
                SetProperty(ref stockObject, value);
            }
        }

        public bool Expandchart
        {
            get => _expandchart;
            set
            {
                SetProperty(ref _expandchart, value);
            }
        }


        public MoneyBarViewModel MoneyData
        {
            get => _moneyDataModel;
            set
            {
                SetProperty(ref _moneyDataModel, value);
            }
        }
        public bool IsExpander
        {
            get => _isExpander;
            set
            {
                SetProperty(ref _isExpander, value);
            }
        }

        public event EventHandler IsActiveChanged;

        /// <summary>
        /// SetProperty calls IsActiveChanges only when the value really changes, so setting the
        /// same value twice subscribes or stops nothing.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                SetProperty(ref _isActive, value, () => IsActiveChanges());
            }
        }

        /// <summary>
        /// StockCodeChart is derived from this code, so a real change also notifies that binding.
        /// </summary>
        public string StockCode
        {
            get => _stockCode;
            set
            {
                if (SetProperty(ref _stockCode, value))
                {
                    RaisePropertyChanged("StockCodeChart");
                }
            }
        }

        public double HeightOfChart
        {
            get => _heightOfChart;
            set
            {
                SetProperty(ref _heightOfChart, value);
            }
        }

        /// <summary>
        /// Returns the DerivativesCode of the first chart entry whose StockCode matches the current
        /// code. It returns an empty string when the list is not loaded yet, is empty, or has no
        /// match.
        /// </summary>
        public string StockCodeChart
        {
            get
            {
                if (_listStockChart != null && _listStockChart.Any())
                {
                    var item = _listStockChart.FirstOrDefault(x => x.StockCode == StockCode);
                    if (item != null)
                    {
                        return item.DerivativesCode;
                    }
                }
                return "";
            }
        }
        public List<string> ListDataStock
        {
            get => listDataStock;
            set
            {
                SetProperty(ref listDataStock, value);
            }
        }

        /// <summary>
        /// Gives "VI" only when the stored language equals the Vietnamese id; any other id gives
        /// "EN".
        /// </summary>
        public string ChartLocale
        {
            get
            {
                if (_language != AppSettings.LanguageVI.Id)
                {
                    return "EN";
                }
                return "VI";
            }
        }


        #region Command

        public DelegateCommand MoneyBarVisibilityChangeCommand { get; }
        public DelegateCommand SelectStockCodeCommand { get; set; }

        public DelegateCommand<string> SelectItemStockCommand { get; set; }
        public DelegateCommand<string> MenuOrdersCommand { get; set; }
        public DelegateCommand<string> SelectItemPriceBuySellCommand { get; set; }
        public DelegateCommand ExpandChartCommand { get; set; }

        #endregion

        #region Method
        /// <summary>
        /// Stores the services, reads the language once and wires the commands; the report service
        /// is only handed to ShortCutViewModel.
        /// </summary>
        public StockDetailPageViewModel(INavigationService navigationService,
                                        IPriceService priceService,
                                        IPageDialogService pageDialogService,
                                        IReportService _reportService,
                                        IChartService chartService,
                                        IDatabaseService databaseService,
                                        IPropertyService propertyService,
                                        IPushService marketService,
                                        IStockDataService stockDataService
                                        ) : base(navigationService)
        {
            _moneyBarVisible = false;
            _navigationService = navigationService;
            _iPriceService = priceService;
            _pageDialogService = pageDialogService;
            _chartService = chartService;
            _databaseService = databaseService;
            _propertyService = propertyService;
            _marketService = marketService;
            _stockDataService = stockDataService;
            IsExpander = false;

            _language = propertyService.Exists("Language") ? propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
            MoneyBarVisibilityChangeCommand = new DelegateCommand(MoneyVarVisibilityChange);
            SelectStockCodeCommand = new DelegateCommand(SelectStockCode);
            SelectItemStockCommand = new DelegateCommand<string>(SelectItemStock);
            MenuOrdersCommand = new DelegateCommand<string>((key) =>
            {
                MenuOrders(key);
            });
            SelectItemPriceBuySellCommand = new DelegateCommand<string>(SelectItemPriceBuySell);
            ExpandChartCommand = new DelegateCommand(ExpandChart);
            ShortCutVM = new ShortCutViewModel(navigationService, _reportService, _pageDialogService);
        }
        /// <summary>
        /// The overview parameter is checked first, so it wins when both keys are present. With
        /// neither key, StockCode and the menu flag keep their earlier values. StockObject is only
        /// a placeholder holding the code until InitStock replaces it.
        /// </summary>
        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters != null && parameters.ContainsKey(AppConstants.ParameterConstant.OverViewParameter))
            {
                var stockCode = parameters.GetValue<string>(AppConstants.ParameterConstant.OverViewParameter);
                StockCode = stockCode;
                StockObject = new StockPriceWatchlist()
                {
                    StockCode = stockCode
                };
                _checkMenuHorizontalPage = true;
            }

            else if (parameters != null && parameters.ContainsKey(AppConstants.ParameterConstant.WatchlistParameter))
            {
                var stockCode = parameters.GetValue<string>(AppConstants.ParameterConstant.WatchlistParameter);
                StockCode = stockCode;
                StockObject = new StockPriceWatchlist()
                {
                    StockCode = stockCode
                };
                _checkMenuHorizontalPage = false;
            }
        }
        /// <summary>
        /// The chart list loads on the thread pool and is awaited before MoneyData is built, so
        /// MoneyData stays null during the await and the timer methods must stay null-safe.
        /// OnNavigatedFrom removes the subscriptions made here. InitStock runs last, after the
        /// await.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var taskListTask = new List<Task>()
            {
                Task.Run(async () =>
                {
                    var listStock = await _chartService.GetListStockChartAsync();
                    if(listStock != null)
                    {
                        // The result is copied into a new list; a null result keeps the previous
                        // list.
                        _listStockChart = new List<ChartObjDto>(listStock);
                    }
                    // Raised even when nothing was loaded, so the chart binding re-reads the code
                    // after the load.
                    RaisePropertyChanged("StockCodeChart");
                })
            };

            await Task.WhenAll(taskListTask);
            // Rebuilt on every navigation to the page with the current menu flag.
            MoneyData = new MoneyBarViewModel(_checkMenuHorizontalPage, _navigationService);
            // Ignored while the page is inactive; StartTimer also needs the bar to be open.
            MessagingCenter.Subscribe<App>(this, "ForceStartTimer", async (sender) => {
                if (!IsActive)
                {
                    return;
                }
                StartTimer();
            });
            MessagingCenter.Subscribe<App>(this, "ForceStopTimer", (sender) => {
                StopTimer();
            });
            InitStock();
        }

        /// <summary>
        /// Uses the old value of _moneyBarVisible: if the bar was open the timer stops, if it was
        /// closed the timer starts, and then the flag flips. Without MoneyData only the flags
        /// toggle. IsExpander and _moneyBarVisible both start false and flip together, so they stay
        /// equal.
        /// </summary>
        private void MoneyVarVisibilityChange()
        {
            IsExpander = !IsExpander;
            if (_moneyBarVisible && MoneyData != null)
            {
                MoneyData.StopTimer();
            }
            else if (MoneyData != null)
            {
                MoneyData.StartTimer();
            }
            _moneyBarVisible = !_moneyBarVisible;
        }
        /// <summary>
        /// Fetches the realtime price for StockCode and hands a non-empty result to the stock data
        /// service; any exception is tracked and not rethrown.
        /// </summary>
        private async Task RefreshStockData()
        {
            if (StockObject == null)
            {
                StockObject = new StockPriceWatchlist();
            }
            try
            {
                var data = await _iPriceService.GetRealtimePrice(this.StockCode);
                if (data != null)
                {
                    // An empty result returns early, so the service is never given an empty batch.
                    if (data.ToList().Count <= 0)
                    {
                        return;
                    }
                    _stockDataService.UpdateStockDataToWatchlist_PushData(data);
                }
            }
            catch (System.Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
        /// <summary>
        /// Fills ListDataStock once from the comma-separated "TemplateCodeListAll" property,
        /// dropping empty entries, so "AAA,,BBB" gives two codes. When the property is missing the
        /// list is empty, and because the count is zero the next call reads the property again.
        /// </summary>
        private void SelectStockCode()
        {
            if(ListDataStock == null || ListDataStock.Count <= 0)
            {
                try
                {
                    string listData = _propertyService.Exists("TemplateCodeListAll") ? _propertyService.GetValueAsync<string>("TemplateCodeListAll") : "";
                    if (!string.IsNullOrEmpty(listData))
                    {
                        ListDataStock = new List<string>(listData.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    }
                    else
                    {
                        ListDataStock = new List<string>();
                    }
                }
                catch(Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                }
            }
           
        }
        /// <summary>
        /// Switching stock replaces the code and the placeholder, then reloads the price data
        /// through InitStock. The chart code follows through the StockCode setter, and the chart
        /// list is not reloaded.
        /// </summary>
        private async void SelectItemStock(string stockCode)
        {
            this.StockCode = stockCode;
            this.StockObject = new StockPriceWatchlist()
            {
                StockCode = stockCode
            };
            InitStock();
        }

        /// <summary>
        /// Maps "1", "2" and "3" to today's orders, order history and account management; other
        /// keys do nothing.
        /// </summary>
        private async void MenuOrders(string key)
        {
            switch (key)
            {
                case "1":
                    await NavigationService.NavigateAsync("TodayOrdersPage");
                    break;
                case "2":
                    await NavigationService.NavigateAsync("OrderHistoryPage");
                    break;
                case "3":
                    await NavigationService.NavigateAsync("AccountManagementPage");
                    break;
            }
        }
        /// <summary>
        /// A tap on a bid level ("BuyN") prefills a SELL order at that price, and a tap on an ask
        /// level ("SellN") prefills a BUY order. Thousands separators are removed, so "12,500" is
        /// sent as "12500". "Sell4", "Sell5" and unknown keys build the parameters but send
        /// nothing.
        /// </summary>
        private async void SelectItemPriceBuySell(string key)
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("STOCKCODE", StockCode);
            // "T" or "F" passes the menu layout on to the order screen.
            if (_checkMenuHorizontalPage)
            {
                param.Add("IsCheckNavBarBottom", "T");
            }
            else
            {
                param.Add("IsCheckNavBarBottom", "F");
            }
            switch (key)
            {
                case "Buy1":
                    param.Add("PRICE", StockObject.BuyPrice1ValueStr.Replace(",", ""));
                    param.Add("BUYSELL", "SELL");
                    if (_checkMenuHorizontalPage)
                    {
                        // In the horizontal-menu layout the App is asked to switch to the
                        // place-order tab instead of pushing a new page.
                        Xamarin.Forms.MessagingCenter.Send<App, INavigationParameters>(Xamarin.Forms.Application.Current as App, AppConstants.TradingConstants.RequestChangeTabPlaceOrder, param);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", param);
                    }
                    break;
                case "Buy2":
                    param.Add("PRICE", StockObject.BuyPrice2ValueStr.Replace(",", ""));
                    param.Add("BUYSELL", "SELL");
                    if (_checkMenuHorizontalPage)
                    {
                        Xamarin.Forms.MessagingCenter.Send<App, INavigationParameters>(Xamarin.Forms.Application.Current as App, AppConstants.TradingConstants.RequestChangeTabPlaceOrder, param);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", param);
                    }
                    break;
                case "Buy3":
                    param.Add("PRICE", StockObject.BuyPrice3ValueStr.Replace(",", ""));
                    param.Add("BUYSELL", "SELL");
                    if (_checkMenuHorizontalPage)
                    {
                        Xamarin.Forms.MessagingCenter.Send<App, INavigationParameters>(Xamarin.Forms.Application.Current as App, AppConstants.TradingConstants.RequestChangeTabPlaceOrder, param);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", param);
                    }
                    break;
                case "Sell1":
                    param.Add("PRICE", StockObject.SellPrice1ValueStr.Replace(",", ""));
                    param.Add("BUYSELL", "BUY");
                    if (_checkMenuHorizontalPage)
                    {
                        Xamarin.Forms.MessagingCenter.Send<App, INavigationParameters>(Xamarin.Forms.Application.Current as App, AppConstants.TradingConstants.RequestChangeTabPlaceOrder, param);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", param);
                    }
                    break;
                case "Sell2":
                    param.Add("PRICE", StockObject.SellPrice2ValueStr.Replace(",", ""));
                    param.Add("BUYSELL", "BUY");
                    if (_checkMenuHorizontalPage)
                    {
                        Xamarin.Forms.MessagingCenter.Send<App, INavigationParameters>(Xamarin.Forms.Application.Current as App, AppConstants.TradingConstants.RequestChangeTabPlaceOrder, param);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", param);
                    }
                    break;
                case "Sell3":
                    param.Add("PRICE", StockObject.SellPrice3ValueStr.Replace(",", ""));
                    param.Add("BUYSELL", "BUY");
                    if (_checkMenuHorizontalPage)
                    {
                        Xamarin.Forms.MessagingCenter.Send<App, INavigationParameters>(Xamarin.Forms.Application.Current as App, AppConstants.TradingConstants.RequestChangeTabPlaceOrder, param);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", param);
                    }
                    break;
                case "Sell4":
                    break;
                case "Sell5":
                    break;
            }
        }

        /// <summary>
        /// Public so the App message handler and IsActiveChanges can call it. It does nothing while
        /// the bar is closed or before MoneyData is created.
        /// </summary>
        public void StartTimer()
        {
            if (MoneyData != null && _moneyBarVisible)
            {
                MoneyData.StartTimer();
            }
        }

        /// <summary>
        /// Null-safe because it can run before OnNavigatedTo has built MoneyData.
        /// </summary>
        public void StopTimer()
        {
            MoneyData?.StopTimer();
        }

        /// <summary>
        /// Setting IsActive to false runs IsActiveChanges if the page was active, which also drops
        /// the login subscription. The App timer subscriptions are removed so they do not outlive
        /// this visit.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            StopTimer();
            IsActive = false;
            MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
            MessagingCenter.Unsubscribe<App>(this, "ForceStopTimer");
        }

        /// <summary>
        /// When active, it subscribes to the login message. On login, setting IsActive to false
        /// runs this method again, which stops the timer and unsubscribes the login message, and
        /// the handler also removes the App timer messages. When inactive, it stops the timer and
        /// drops the login subscription.
        /// </summary>
        private async void IsActiveChanges()
        {
            if (IsActive)
            {
                MessagingCenter.Subscribe<LoginPageViewModel>(this, AppConstants.ParameterConstant.IsLogin, async (sender) => {
                    IsActive = false;
                    MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
                    MessagingCenter.Unsubscribe<App>(this, "ForceStopTimer");
                });
                StartTimer();
            }
            else
            {
                // moneyBar advance refresh cancel
                StopTimer();
                MessagingCenter.Unsubscribe<LoginPageViewModel>(this, AppConstants.ParameterConstant.IsLogin);
            }
        }

        /// <summary>
        /// Toggles between a landscape full chart and the 350-high portrait chart. The landscape
        /// height is the page width read before rotating, and on iOS it is reduced by 25.
        /// App.IsViewChartStockDetail records the landscape state for the rest of the app.
        /// </summary>
        private void ExpandChart()
        {
            if (Expandchart)
            {
                Expandchart = false;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    this.HeightOfChart = Application.Current.MainPage.Width - 25;
                }
                else
                {
                    this.HeightOfChart = Application.Current.MainPage.Width; // giống như chiều cao
                }

                DependencyService.Get<IOrientationHandler>().ForceLandscape();
                App.IsViewChartStockDetail = true;
            }
            else
            {
                Expandchart = true;
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
                this.HeightOfChart = 350;
                App.IsViewChartStockDetail = false;
            }
        }

        /// <summary>
        /// Stops the money bar timer before the base teardown runs.
        /// </summary>
        public override void Destroy()
        {
            StopTimer();
            base.Destroy();
        }

        #region Lấy Data vẽ bảng giá 

        /// <summary>
        /// The service fills a fresh object by reference for the current StockCode, and assigning
        /// it afterwards gives bindings a new reference that replaces the navigation placeholder.
        /// </summary>
        private void InitStock()
        {
            StockPriceWatchlist newStockObject = new StockPriceWatchlist();
            _stockDataService.InstanceStockData(ref newStockObject, this.StockCode);
            this.StockObject = newStockObject;
        }
        #endregion
        #endregion
    }
}

/*
 * Drives the overview tab: a row of market indexes, a watch list of stocks split into three
 * series, a collapsible money bar and a notification badge. The constructor wires the commands and
 * starts the stock-data and push-market services. GetDataOverview loads the data only while
 * _isInitializeView is set. That flag is set at the end of the constructor and cleared when the
 * page is left or deactivated. The load builds the series from the server's symbol list, restores
 * the saved selection, saves the code lists to properties and then fills the index row. Navigation
 * and tab changes start and stop the money bar timer and add or drop the messaging subscriptions.
 */
using DryIoc;
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.DependencyServices;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.CacheFG;
using GalraVo.Services.MarketStatus;
using GalraVo.Services.Notification;
using GalraVo.Services.Price;
using GalraVo.Services.PushQuoteService;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Login;
using GalraVo.ViewModels.Sliders;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Info
{
    public class OverviewPageViewModel : ViewModelBase, IActiveAware
    {
        #region Property

        /// <summary>
        /// Busy flag for ReloadDataCommand: a reload asked for while one is running is dropped.
        /// </summary>
        private bool _isVisibleData = false;

        private CountNotiModel _countNoti;
        public CountNotiModel CountNoti
        {
            get { return _countNoti; }
            set { SetProperty(ref _countNoti, value); }
        }

        public event EventHandler IsActiveChanged;

        private ShortCutViewModel _shortCutVM;
        public ShortCutViewModel ShortCutVM
        {
            get { return _shortCutVM; }
            set { SetProperty(ref _shortCutVM, value); }
        }

        private MoneyBarViewModel moneyBarVM;
        public MoneyBarViewModel MoneyBarVM
        {
            get { return moneyBarVM; }
            set { SetProperty(ref moneyBarVM, value); }
        }

        public double WidthListIndex
        {
            get
            {
                // One slot per index, 100 wide on iOS and 90 elsewhere, plus 30. For example, five
                // indexes on Android give 5*90+30 = 480. The value is computed, not stored, so a
                // change is raised after the index list is rebuilt.
                return IndexWatchList.Count * (Device.RuntimePlatform == Device.iOS ? 100 : 90) + 30;
            }
        }

        private readonly IReportService _reportService;

        /// <summary>
        /// Tracks whether the money bar is expanded. On activation and on a ForceStartTimer
        /// message, this decides whether the timer runs.
        /// </summary>
        private bool _moneyBarVisible = false;

        private readonly INavigationService _navigationService;

        private readonly IPriceService _iPriceService;

        private readonly IPropertyService _propertyService;

        private readonly IInfoService _infoService;

        private IPageDialogService _pageDialogService;

        private readonly IMarketStatusService _marketStatusService;

        private readonly INotificationService _notificationService;

        private ObservableCollection<IndexModel> _indexWatchList;

        private readonly ICacheFGService _iCacheFGService;

        private IStockDataService _stockDataService;

        #region Overiew List Stock
        private List<StockPriceWatchlist> _stockWatchList;

        /// <summary>
        /// After loading, this is one of the entries of TemplateCodeLists. CodeListSlect compares
        /// it by reference against those entries.
        /// </summary>
        private TemplateCodeList _currentTemplateCodeList;

        public IList<TemplateCodeList> TemplateCodeLists
        {
            get { return _templateCodeLists; }
            set { SetProperty(ref _templateCodeLists, value); }
        }

        public TemplateCodeList CurrentTemplateCodeList
        {
            get { return _currentTemplateCodeList; }
            set { SetProperty(ref _currentTemplateCodeList, value); }
        }

        /// <summary>
        /// After loading it holds VN30, GB05 and GB10 in that order, and CodeListSlect relies on
        /// those positions.
        /// </summary>
        private IList<TemplateCodeList> _templateCodeLists;

        private bool _isPopup;

        private StockPriceWatchlist _selectStockPriceItem;

        /// <summary>
        /// The setter never stores the value. It runs SelectStockPriceCommand and raises a change,
        /// so the view keeps the old selection and the same row can be tapped again.
        /// </summary>
        public StockPriceWatchlist SelectStockPriceItem
        {
            get { return _selectStockPriceItem; }
            set
            {
                if (_selectStockPriceItem != value)
                {
                    SelectStockPriceCommand.Execute(value);
                    RaisePropertyChanged();
                }
            }
        }


        /// <summary>
        /// Blocks repeated taps on IndexDetail and on index items while a navigation is in
        /// progress. IndexDetail clears it after its navigation, and OnNavigatedTo clears it when a
        /// page returns.
        /// </summary>
        private bool _isProcess = false;


        #endregion
        private int _language;

        private bool _isActive;

        /// <summary>
        /// Comma-separated index codes last read from the "IndexesName" property.
        /// </summary>
        private string IndexesName = "";

        #endregion
        private bool _requestStopProcess = false;

        public ObservableCollection<IndexModel> IndexWatchList
        {
            // Before the first assignment the getter returns a new empty collection, so
            // WidthListIndex gives 30 rather than throwing.
            get { return _indexWatchList ?? new ObservableCollection<IndexModel>(); }
            set { SetProperty(ref _indexWatchList, value); }
        }

        private bool _isExpander = false;

        private Dictionary<string, int> _indexListDictionary;
        #region Action Click
        public List<StockPriceWatchlist> StockWatchList
        {
            get { return _stockWatchList; }
            set { SetProperty(ref _stockWatchList, value); }
        }

        private bool _isOpenNotiPage = false;

        public Boolean IsExpander
        {
            get { return _isExpander; }
            set { SetProperty(ref _isExpander, value); }
        }
        private bool _isInitializeView = false;

       
        /// <summary>
        /// The series titles that CodeListSlect accepts, in the same order as TemplateCodeLists. A
        /// new list is built on every read.
        /// </summary>
        public List<String> CategoryList
        {
            get
            {
                return new List<string>()
                {
                    "VN30",
                    "GB05",
                    "GB10"
                };
            }
        }

        public ICommand ReloadDataCommand { get; private set; }

        public DelegateCommand NotificationCommand { get; set; }

        public DelegateCommand MoneyBarVisibilityChangeCommand { get; }

        public DelegateCommand WatchlistDetailCommand { get; set; }

        public DelegateCommand IndexDetailCommand { get; set; }

        public DelegateCommand<object> ItemIndexCommand { get; set; }

        public DelegateCommand<object> SelectStockPriceCommand { get; set; }

        public DelegateCommand<string> SelectCodeListCommand { get; set; }

        public DelegateCommand<string> WatchlistChangeCommand { get; set; }

        public ICommand ChangeAppCommand { get; set; }

        private bool _isNavigatedTo;
        private IPushService _marketService;
        #endregion

        /// <summary>
        /// Set by the tab host through IActiveAware. SetProperty runs IsActiveChange only when the
        /// value actually changes.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                SetProperty(ref _isActive, value, IsActiveChange);
            }
        }
        
        /// <summary>
        /// Mirrors the index helper's loss-of-data flag. The view sees it change only when the
        /// change is raised after an index load.
        /// </summary>
        public bool IsLossDataStock
        {
            get
            {
                if (IndexPriceHelper.Instance().IsLossDataIndex)
                {
                    return true;
                }
                return false;
            }
        }

        public OverviewPageViewModel(INavigationService navigationService,
            IPriceService iPriceService,
            ICacheFGService iCacheFGService,
            IReportService reportService,
            IPageDialogService pageDialogService,
            IPropertyService propertyService,
            IInfoService infoService,
            IMarketStatusService marketStatusService,
            IPushService marketService,
            INotificationService notificationService,
            IStockDataService stockDataService)
            : base(navigationService)
        {
            _stockDataService = stockDataService;

            _navigationService = navigationService;
            _reportService = reportService;
            _iPriceService = iPriceService;
            _iCacheFGService = iCacheFGService;
            _propertyService = propertyService;
            _infoService = infoService;
            _pageDialogService = pageDialogService;
            _marketStatusService = marketStatusService;
            _marketService = marketService;
            _notificationService = notificationService;
            TemplateCodeLists = new List<TemplateCodeList>();
            CurrentTemplateCodeList = new TemplateCodeList();
            IsExpander = false;
            // Without a stored language, the Vietnamese id is used.
            _language = _propertyService.Exists("Language") ? _propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
            ShortCutVM = new ShortCutViewModel(_navigationService, _reportService, _pageDialogService);
            MoneyBarVisibilityChangeCommand = new DelegateCommand(MoneyVarVisibilityChange);
            // The selection and detail commands wrap async methods, so each execution runs on its
            // own without being awaited by the caller.
            SelectStockPriceCommand = new DelegateCommand<object>(async(value) => await WatchlistItemSelect(value));
            WatchlistDetailCommand = new DelegateCommand(async()=> await WatchlistDetail());
            NotificationCommand = new DelegateCommand(async () => await OpenNotificationPage());
            IndexDetailCommand = new DelegateCommand(async()=>await IndexDetail());
            ItemIndexCommand = new DelegateCommand<object>(ItemIndexListviewClick);
            ChangeAppCommand = new DelegateCommand(ChangeApp);
            SelectCodeListCommand = new DelegateCommand<string>(async (param) => await CodeListSlect(param));
            // The watch-list title is bound to this command but it was never made: it changes to
            // the series given, or without one to the series after the current one.
            WatchlistChangeCommand = new DelegateCommand<string>(async (param) => await CodeListSlect(param ?? NextTemplateCodeListTitle()));
            // The money bar is created in message mode, so a transfer tap is broadcast to the app
            // rather than navigated from here.
            MoneyBarVM = new MoneyBarViewModel(true, navigationService);
            // Refresh clears the cached index data, rebuilds the stock series and the index row,
            // then refreshes the index prices. The busy flag is released in finally, even when a
            // step throws.
            ReloadDataCommand = new DelegateCommand(async () =>
            {
                if (_isVisibleData)
                {
                    return;
                }
                _isVisibleData = true;
                try
                {
                    //reload Index
                    IndexPriceHelper.Instance().ResetData();
                    // reload Stock
                    await InitMarketWatchlist5G();
                    await InitIndexWatchListAsync();
                    await RefreshIndexData();
                }
                finally
                {
                    _isVisibleData = false;
                }
            });
            
            // Both background services start with the view model, before any navigation to the
            // page.
            _stockDataService.Start();
            _marketService.StartMarket();
            // Allows GetDataOverview to load from now on.
            _isInitializeView = true;
        }

        #region Event Stock
        /// <summary>
        /// Maps a series title to its slot (VN30→0, GB05→1, GB10→2). If that slot is not already
        /// current, it switches to it, rebuilds StockWatchList and saves the title. Null, an
        /// unknown title or an empty list returns with no change. For example, "GB05" while VN30 is
        /// current selects slot 1 and saves "GB05".
        /// </summary>
        public async Task CodeListSlect(string typeTemplateList)
        {
            if (typeTemplateList == null || TemplateCodeLists.Count == 0)
            {
                return;
            }
            if (typeTemplateList == "VN30")
            {
                if (CurrentTemplateCodeList == TemplateCodeLists[0])
                {
                    return;
                }
                CurrentTemplateCodeList = TemplateCodeLists[0];
            }

            else if (typeTemplateList == "GB05")
            {
                if (CurrentTemplateCodeList == TemplateCodeLists[1])
                {
                    return;
                }
                CurrentTemplateCodeList = TemplateCodeLists[1];
            }
            else if (typeTemplateList == "GB10")
            {
                if (CurrentTemplateCodeList == TemplateCodeLists[2])
                {
                    return;
                }
                CurrentTemplateCodeList = TemplateCodeLists[2];
            }
            else
            {
                return;
            }

            // Must follow the assignment, because InitStock reads
            // CurrentTemplateCodeList.CodeList.
            InitStock();
            _propertyService.SetValue("TemplateCodeListSelected", CurrentTemplateCodeList.Title);
            await _propertyService.SavePropertiesAsync();
        }

        /// <summary>
        /// The title of the series after the current one, the first after the last; null before the
        /// series are loaded.
        /// </summary>
        private string NextTemplateCodeListTitle()
        {
            if (TemplateCodeLists == null || TemplateCodeLists.Count == 0)
            {
                return null;
            }
            // IndexOf gives -1 when the current series is not in the list, such as the placeholder
            // made in the constructor, so the result wraps to the first title. With three entries
            // and GB10 current at index 2, (2+1)%3 = 0 gives VN30.
            var index = TemplateCodeLists.IndexOf(CurrentTemplateCodeList);
            return TemplateCodeLists[(index + 1) % TemplateCodeLists.Count].Title;
        }
        #endregion
        /// <summary>
        /// Tries to open the other app by its URL, and opens the store when that fails.
        /// </summary>
        private async void ChangeApp()
        {
            bool openExternalSuccess = await DependencyService.Get<IAppHandler>().LaunchApp(AppConstants.ChangeApp.Url);
            if (!openExternalSuccess)
            {
                await DependencyService.Get<IAppHandler>().LaunchStore();
            }
        }

        private async Task IndexDetail()
        {
            _requestStopProcess = true;
            // The stop flag is set before the check, so a repeated tap still sets it but does not
            // navigate a second time.
            if (_isProcess) return;
            _isProcess = true;
            var navigation = new NavigationParameters();
            navigation.Add("IsRequestWhenBackHome", true);
            await _navigationService.NavigateAsync("IndexesPage", navigation);
            _isProcess = false;
        }

        /// <summary>
        /// Opens the watch list with a parameter marking that it came from the overview.
        /// </summary>
        private async Task WatchlistDetail()
        {
            _requestStopProcess = true;
            var navigation = new NavigationParameters();
            navigation.Add(AppConstants.ParameterConstant.OverviewToWatchlist, true);
            // The two platforms use different absolute navigation paths, and an absolute path
            // replaces the navigation stack.
            if (Device.RuntimePlatform == Device.iOS)
            {
                await _navigationService.NavigateAsync("/NavigationPage/WatchlistPage", navigation);
            }
            else
            {
                await _navigationService.NavigateAsync("/MainPage/NavigationPage/WatchlistPage", navigation);
            }
        }

        private async Task WatchlistItemSelect(object obj)
        {
            // Anything that is not a StockPriceWatchlist, null included, does nothing. The stock
            // code is passed to the detail page under the overview parameter key.
            if (obj != null && obj is StockPriceWatchlist)
            {
                _requestStopProcess = true;
                var listcode = obj as StockPriceWatchlist;
                var navigation = new NavigationParameters();
                navigation.Add(AppConstants.ParameterConstant.OverViewParameter, listcode.StockCode);
                await _navigationService.NavigateAsync("StockDetailPage", navigation);
            }
        }
        /// <summary>
        /// Toggles the expander and the timer together. Opening starts the timer, with one fetch
        /// and then periodic fetches; closing stops it. _moneyBarVisible flips last, so the branch
        /// reads the state from before the tap.
        /// </summary>
        private void MoneyVarVisibilityChange()
        {
            IsExpander = !IsExpander;
            if (_moneyBarVisible)
            {
                StopTimerMoneyBar();
            }
            else
            {
                StartTimerMoneyBar();
            }
            _moneyBarVisible = !_moneyBarVisible;
        }

        /// <summary>
        /// Loads the overview here only when the tab is not active, because IsActiveChange loads it
        /// otherwise. It then clears the tap guards so the commands work again after a page
        /// returns. After a lost session the money bar is fetched at once.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _isNavigatedTo = true;
            if (!IsActive)
            {
                GetDataOverview();
            }
            _requestStopProcess = false;
            _isOpenNotiPage = false;
            _isProcess = false;
            if (parameters != null && parameters.Count > 0 && parameters.ContainsKey(AppSettings.RefreshPageAfterLostSession))
            {
                await MoneyBarVM.GetDataMoneyAsync();
            }
            // Refreshes the prices and sets the money bar timer to match the expanded state, but
            // only while this tab is active. OnNavigatedFrom removes this subscription.
            MessagingCenter.Subscribe<App>(this, "ForceStartTimer", async (sender) =>
            {
                if (!IsActive)
                {
                    return;
                }
                await RefreshData();
                if (_moneyBarVisible)
                {
                    StartTimerMoneyBar();
                }
                else
                {
                    StopTimerMoneyBar();
                }
            });
            // Halts only the money bar timer; the other services keep running.
            MessagingCenter.Subscribe<App>(this, "ForceStopTimer", (sender) =>
            {
                StopTimerMoneyBar();
            });
        }

        /// <summary>
        /// Leaving deactivates the tab, blocks further GetDataOverview loads, stops the timer and
        /// drops both timer subscriptions.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            IsActive = false;
            _isInitializeView = false;
            _isNavigatedTo = false;
            StopTimerMoneyBar();
            MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
            MessagingCenter.Unsubscribe<App>(this, "ForceStopTimer");
        }

        #region Logic Stock
        /// <summary>
        /// Rebuilds the three series from the server's symbol list, restores the selection and
        /// stock list, and saves it all. An empty reply leaves the current state. Errors are
        /// logged, not rethrown, so callers go on to the index load.
        /// </summary>
        public async Task InitMarketWatchlist5G()
        {
            try
            {
                string symbolListString = await _iPriceService.GetSymbolList();
                if (!string.IsNullOrEmpty(symbolListString))
                {
                    var codeList = symbolListString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    var templateCodeListVN30 = new TemplateCodeList()
                    {
                        Title = "VN30",
                        CodeList = string.Empty
                    };
                    var templateCodeListGB05 = new TemplateCodeList()
                    {
                        Title = "GB05",
                        CodeList = string.Empty
                    };
                    var templateCodeListGB10 = new TemplateCodeList()
                    {
                        Title = "GB10",
                        CodeList = string.Empty
                    };
                    // Codes are matched by upper-cased prefix, VN30 first and then GB05; every
                    // other code goes to GB10. Each code keeps its own case and gets a trailing
                    // comma, so vn30a and GB05B give the lists "vn30a," and "GB05B,".
                    foreach (var code in codeList)
                    {
                        if (code.ToUpper().StartsWith(templateCodeListVN30.Title))
                        {
                            templateCodeListVN30.CodeList += code + ",";
                        }
                        else if (code.ToUpper().StartsWith(templateCodeListGB05.Title))
                        {
                            templateCodeListGB05.CodeList += code + ",";
                        }
                        else
                        {
                            templateCodeListGB10.CodeList += code + ",";
                        }
                    }

                    TemplateCodeLists = new List<TemplateCodeList>();
                    TemplateCodeLists.Add(templateCodeListVN30);
                    TemplateCodeLists.Add(templateCodeListGB05);
                    TemplateCodeLists.Add(templateCodeListGB10);

                    // Starts as an untitled placeholder. A stored title that matches no series
                    // makes FirstOrDefault return null, and both of these cases fall back to the
                    // first series, VN30.
                    var templateCodeListSelected = new TemplateCodeList();
                    if (_propertyService.Exists("TemplateCodeListSelected"))
                    {
                        string title = _propertyService.GetValueAsync<string>("TemplateCodeListSelected");
                        if (!string.IsNullOrEmpty(title))
                        {
                            templateCodeListSelected = TemplateCodeLists.FirstOrDefault(x => x.Title.ToUpper().Equals(title.ToUpper()));
                        }
                    }
                    CurrentTemplateCodeList = templateCodeListSelected == null || string.IsNullOrEmpty(templateCodeListSelected.Title)
                        ? TemplateCodeLists.ElementAt(0)
                        : templateCodeListSelected;

                    var listTempCodeList = new List<TemplateCodeList>();

                    // One single-code entry per symbol, in server order, is passed with the raw
                    // codes to the stock data service.
                    for (int i = 0; i < codeList.Length; i++)
                    {
                        listTempCodeList.Add(new TemplateCodeList()
                        {
                            CodeList = codeList[i]
                        });
                    }

                    _stockDataService.InitStockWatchlist(codeList, listTempCodeList);
                    // The combined list is the three series joined in series order, not server
                    // order, and it ends with a comma.
                    _propertyService.SetValue("TemplateCodeListAll", templateCodeListVN30.CodeList + templateCodeListGB05.CodeList + templateCodeListGB10.CodeList);
                    _propertyService.SetValue("TemplateCodeListVN30", templateCodeListVN30.CodeList);
                    _propertyService.SetValue("TemplateCodeListGB05", templateCodeListGB05.CodeList);
                    _propertyService.SetValue("TemplateCodeListGB10", templateCodeListGB10.CodeList);
                    _propertyService.SetValue("TemplateCodeListSelected", CurrentTemplateCodeList.Title);
                    await _propertyService.SavePropertiesAsync();
                    // Runs after CurrentTemplateCodeList is settled, since it reads that series'
                    // codes.
                    InitStock();

                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Refreshes the index prices, then the stock service's key, then its data. If any step
        /// fails, the error is logged and the later steps are skipped.
        /// </summary>
        private async Task RefreshData()
        {
            try
            {
                await RefreshIndexData();
                _stockDataService.RefreshKeyCheckApi();
                await _stockDataService.RefreshStockData();
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
        #endregion
        #region Logic Index
        /// <summary>
        /// Reloads the index data, reads the stored index codes and rebuilds IndexWatchList through
        /// the index helper. It then raises WidthListIndex and IsLossDataStock for the view.
        /// Exceptions propagate to the caller.
        /// </summary>
        private async Task InitIndexWatchListAsync()
        {
            try
            {
                await IndexPriceHelper.Instance().GetDataIndex();
                IndexesName = await GetIndexListFromProperty();
                if (!string.IsNullOrEmpty(IndexesName))
                {
                    _indexListDictionary = new Dictionary<string, int>();
                    var IndexList = IndexesName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var list = new ObservableCollection<IndexModel>();
                    IndexPriceHelper.Instance().InstanceIndexObject(ref list, IndexList.ToList());
                    IndexWatchList = list;
                    RaisePropertyChanged(nameof(WidthListIndex));
                }
                RaisePropertyChanged(nameof(IsLossDataStock));
            }
            catch (Exception)
            {
                throw;
            }
        }

        private async Task<string> GetIndexListFromProperty()
        {
            try
            {
                string indexWatchListString = _propertyService.Exists("IndexesName") ? _propertyService.GetValueAsync<string>("IndexesName") : "";
                if (string.IsNullOrEmpty(indexWatchListString))
                {
                    // When nothing is stored, five default codes are saved so later reads find
                    // them. The leading and trailing commas vanish when the string is split,
                    // because empty entries are dropped.
                    indexWatchListString = ",VNI,VN30,HNXINDEX,HNX30,UPCOM,";
                    _propertyService.SetValue("IndexesName", indexWatchListString);
                    await _propertyService.SavePropertiesAsync();
                }
                return indexWatchListString;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Opens the detail page only for the six listed codes, compared upper-cased, and the
        /// navigation is not awaited. _isProcess stays set until OnNavigatedTo clears it, so
        /// further index taps and IndexDetail are ignored until a page returns.
        /// </summary>
        private void ItemIndexListviewClick(object obj)
        {
            if (_isProcess) return;
            if (obj == null) return;
            _requestStopProcess = true;
            _isProcess = true;
            var item = (IndexDto)obj;
            if (item != null)
            {
                var index = item.IndexCode.ToUpper();
                if (index.Equals("VNI")
                 || index.Equals("HNXINDEX")
                 || index.Equals("HNX")
                 || index.Equals("UPCOM")
                 || index.Equals("VN30")
                 || index.Equals("HNX30"))
                {
                    var navigation = new NavigationParameters();
                    navigation.Add("IndexCode", item.IndexCode);
                    navigation.Add("IsRequestWhenBackHome", true);
                    _navigationService.NavigateAsync("IndexDetailPage", navigation);
                }

            }
        }

        /// <summary>
        /// Refetches the data into the helper without rebuilding IndexWatchList, then raises
        /// IsLossDataStock.
        /// </summary>
        private async Task RefreshIndexData()
        {
            await IndexPriceHelper.Instance().GetDataIndex();
            RaisePropertyChanged(nameof(IsLossDataStock));
        }
        #endregion
        /// <summary>
        /// On activation it subscribes to the login message and loads the overview if no navigation
        /// has happened yet. It also reloads the indexes when the app flags a return home and opens
        /// any pending notification. It sets the timer to match the bar, then updates the
        /// notification badge. On deactivation it stops the timer and drops the login subscription.
        /// Errors during activation are logged.
        /// </summary>
        private async void IsActiveChange()
        {
            if (IsActive)
            {
                // A login message deactivates the tab and drops the timer subscriptions.
                MessagingCenter.Subscribe<LoginPageViewModel>(this, AppConstants.ParameterConstant.IsLogin, async (LoginPageViewModel sender) =>
                {
                    IsActive = false;
                    MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
                    MessagingCenter.Unsubscribe<App>(this, "ForceStopTimer");
                });
                try
                {
                    if (!_isNavigatedTo)
                    {
                        GetDataOverview();
                    }

                    if (App.IsBackToHomeReloadIndex)
                    {
                        _requestStopProcess = false;
                        // The flag is cleared before reloading, so each return home triggers one
                        // reload.
                        App.IsBackToHomeReloadIndex = false;
                        await InitIndexWatchListAsync();
                        await RefreshIndexData();
                    }

                    await OpenNotification();
                    if (_moneyBarVisible)
                    {
                        StartTimerMoneyBar();
                    }
                    else
                    {
                        StopTimerMoneyBar();
                    }
                    // Only an activation with the helper's flag unset requests the count. Later
                    // activations read the count the helper already holds.
                    if (!CountNotificationHelper.GetInstance().IsFirstLoginApp)
                    {
                        CountNotificationHelper.GetInstance().GetCountNotification(_notificationService);
                        CountNotificationHelper.GetInstance().IsFirstLoginApp = true;
                    }

                    var countNotification = new CountNotiModel();
                    // The helper fills a new model passed by ref, and assigning it raises the
                    // change for the badge.
                    CountNotificationHelper.GetInstance().UpdateCountNoti(ref countNotification);
                    CountNoti = countNotification;
                }
                catch (Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                }
            }
            else
            {
                _isInitializeView = false;
                StopTimerMoneyBar();
                MessagingCenter.Unsubscribe<LoginPageViewModel>(this, AppConstants.ParameterConstant.IsLogin);
            }
        }
        /// <summary>
        /// Afterwards StopAllWhenSwitchTab stops the timer again if the tab is no longer active.
        /// </summary>
        private void StartTimerMoneyBar()
        {
            MoneyBarVM?.StartTimer();
            StopAllWhenSwitchTab();
        }
        private void StopTimerMoneyBar()
        {
            if (MoneyBarVM != null)
            {
                MoneyBarVM.StopTimer();
            }
        }

        private void StopAllWhenSwitchTab()
        {
            if (!IsActive)
            {
                if (MoneyBarVM != null)
                {
                    MoneyBarVM.StopTimer();
                }
            }
        }

        #region Notification
        /// <summary>
        /// The guard stops the notification page from opening twice, and OnNavigatedTo clears it.
        /// Navigation goes through the app's separate notification navigation service.
        /// </summary>
        private async Task OpenNotificationPage()
        {
            if (_isOpenNotiPage)
            {
                return;
            }
            _isOpenNotiPage = true;
            var navigation = new NavigationParameters();
            navigation.Add(GalraVo.Configurations.AppConstants.ParameterConstant.OverViewParameter, "1");
            if (Xamarin.Forms.Application.Current is App app)
            {
                await app.NavigationNoti.NavigateAsync("NotiPage", navigation, true);
            }
        }

        /// <summary>
        /// Opens the notification page only when the app holds pending notification data, then
        /// clears that data so it opens once.
        /// </summary>
        private async Task OpenNotification()
        {
            var navigation = new NavigationParameters();
            navigation.Add(GalraVo.Configurations.AppConstants.ParameterConstant.OverViewParameter, "1");
            var app = Xamarin.Forms.Application.Current as App;
            if (App.DataNotification != null)
            {
                await app.NavigationNoti.NavigateAsync("NotiPage", navigation, true);
                App.DataNotification = null;
            }
        }
        #endregion

        /// <summary>
        /// Because it is async void, callers do not wait. The steps run in order: series, then the
        /// index row, then index prices.
        /// </summary>
        private async void GetDataOverview()
        {
            if (_isInitializeView)
            {
                await InitMarketWatchlist5G();
                await InitIndexWatchListAsync();
                await RefreshIndexData();
            }
        }
        /// <summary>
        /// The stock service fills a new list from the current series' comma-separated codes, and
        /// assigning StockWatchList raises the change.
        /// </summary>
        private void InitStock()
        {
            var templateCodeListCurrent = new List<StockPriceWatchlist>();
            _stockDataService.InstanceStockData(ref templateCodeListCurrent, CurrentTemplateCodeList.CodeList);
            StockWatchList = templateCodeListCurrent;
        }
    }
}

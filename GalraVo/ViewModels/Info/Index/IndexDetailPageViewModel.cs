/*
 * Drives a page that shows the detail of one market index: its quote, a color for the direction of
 * its change, up to three sub-index rows and a chart that can be expanded to landscape. The index
 * code comes from navigation parameters in OnNavigatingTo, and OnNavigatedTo then loads the first
 * quote through GetDataPrice. Later refreshes come from a one-second Timer whose running state
 * GetMarketStatus sets from the push service's market-status flag. IsActive, set by Prism through
 * IActiveAware, subscribes to or drops the market event and the login message. Leaving the page or
 * destroying the view model stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

using Prism;
using Prism.Commands;
using Prism.Navigation;

using Color = System.Drawing.Color;
using AppConstants = GalraVo.Configurations.AppConstants;
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.PushQuoteService;
using GalraVo.ViewModels.Login;

namespace GalraVo.ViewModels.Info.Index
{
    /// <summary>
    /// Prism page view model; its properties are bound by the view and change notifications come
    /// from SetProperty in the base class.
    /// </summary>
    public class IndexDetailPageViewModel : ViewModelBase, IActiveAware
    {
        private bool _expandchart = true;
        /// <summary>
        /// Starting chart height in portrait; ExpandChart sets it back to this same 350 when it
        /// collapses the chart.
        /// </summary>
        private double _heightOfChart = 350;
        private IndexDto _indexModel;
        private Color _colorIndex;
        private readonly ITranslateService _translateService;
        private readonly IInfoService _infoService;
        private readonly IPropertyService _propertyService;
        /// <summary>
        /// Set to 0 in the constructor and not read anywhere else in this class.
        /// </summary>
        private int _productTypeIndex;
        private IEnumerable<TopRealtime> _listDataUp;
        private IEnumerable<TopRealtime> _listDataDown;
        private IEnumerable<TopRealtime> _listDataMostActive;
        private bool _isVisible3Index;
        private string _matchPrice1;
        private string _changePrice1;
        private string _totalQty1;
        private string _totalValue1;
        private string _matchPrice2;
        private string _changePrice2;
        private string _totalValue2;
        private string _totalQty2;
        private string _matchPrice3;
        private string _changePrice3;
        private string _totalQty3;
        private string _totalValue3;
        private Color _color1;
        private Color _color2;
        private Color _color3;
        /// <summary>
        /// The new modifier hides a base member of the same name; the constructor stores the
        /// injected service here as well as passing it to the base.
        /// </summary>
        private new INavigationService _navigationService { get; set; }
        private string _titlePage;
        /// <summary>
        /// Polling timer; it is null after Destroy, which is why every use goes through ?. or a
        /// null check.
        /// </summary>
        private Timer _timer;
        private bool _isActive;
        private bool _isVisibleData;
        private bool _isProcess;
        private string _indexCode;
        private int _language;
        /// <summary>
        /// Push service that reports whether the market is open for checks (IsCheckMarketStatus)
        /// and raises a market event that GetMarketStatus handles.
        /// </summary>
        private readonly IPushService _marketService;

        public event EventHandler IsActiveChanged;

        public bool Expandchart
        {
            get { return _expandchart; }
            set { SetProperty(ref _expandchart, value); }
        }

        /// <summary>
        /// Prism sets this when the page becomes or stops being the active one, and OnNavigatedFrom
        /// and the login message clear it too.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // The callback form of SetProperty runs IsActiveChange only when the value
                // actually changes, so setting false twice does not unsubscribe twice.
                SetProperty(ref _isActive, value, IsActiveChange);
            }
        }

        public IndexDto IndexModel
        {
            get => _indexModel;

            set => SetProperty(ref _indexModel, value);
        }

        public string IndexCode
        {
            get => _indexCode;
            set => SetProperty(ref _indexCode, value);
        }

        public string TitlePage
        {
            get => _titlePage;
            set => SetProperty(ref _titlePage, value);
        }

        public Color ColorIndex
        {
            get => _colorIndex;
            set => SetProperty(ref _colorIndex, value);
        }

        public Color Color1
        {
            get => _color1;
            set => SetProperty(ref _color1, value);
        }

        public Color Color2
        {
            get => _color2;
            set => SetProperty(ref _color2, value);
        }

        public Color Color3
        {
            get => _color3;
            set => SetProperty(ref _color3, value);
        }

        public bool IsVisible3Index
        {
            get => _isVisible3Index;
            set => SetProperty(ref _isVisible3Index, value);
        }

        public string MatchPrice1
        {
            get => _matchPrice1;
            set => SetProperty(ref _matchPrice1, value);
        }

        public string ChangePrice1
        {
            get => _changePrice1;
            set => SetProperty(ref _changePrice1, value);
        }

        public string TotalQty1
        {
            get => _totalQty1;
            set => SetProperty(ref _totalQty1, value);
        }

        public string TotalValue1
        {
            get => _totalValue1;
            set => SetProperty(ref _totalValue1, value);
        }

        public string MatchPrice2
        {
            get => _matchPrice2;
            set => SetProperty(ref _matchPrice2, value);
        }

        public string ChangePrice2
        {
            get => _changePrice2;
            set => SetProperty(ref _changePrice2, value);
        }

        public string TotalValue2
        {
            get => _totalValue2;
            set => SetProperty(ref _totalValue2, value);
        }

        public string TotalQty2
        {
            get => _totalQty2;
            set => SetProperty(ref _totalQty2, value);
        }

        public string MatchPrice3
        {
            get => _matchPrice3;
            set => SetProperty(ref _matchPrice3, value);
        }

        public string ChangePrice3
        {
            get => _changePrice3;
            set => SetProperty(ref _changePrice3, value);
        }

        public string TotalQty3
        {
            get => _totalQty3;
            set => SetProperty(ref _totalQty3, value);
        }

        public string TotalValue3
        {
            get => _totalValue3;
            set => SetProperty(ref _totalValue3, value);
        }

        /// <summary>
        /// Maps the index code to the symbol the chart expects; for example "vni" becomes
        /// "VNINDEX", "Upcom" becomes "UPCOMINDEX" and "vn30" passes through as "VN30".
        /// </summary>
        public string IndexCodeForChart
        {
            get
            {
                // A missing model or blank code gives an empty symbol instead of throwing from
                // ToUpper.
                if (IndexModel == null || string.IsNullOrWhiteSpace(IndexModel.IndexCode))
                {
                    return "";
                }
                var indexCode = IndexModel.IndexCode.ToUpper();
                switch (indexCode)
                {
                    case "VNI":
                        return "VNINDEX";
                    case "UPCOM":
                        return "UPCOMINDEX";
                    default:
                        return indexCode;
                }
            }
        }

        public IEnumerable<TopRealtime> ListDataUp
        {
            get => _listDataUp;
            set => SetProperty(ref _listDataUp, value);
        }

        public IEnumerable<TopRealtime> ListDataDown
        {
            get => _listDataDown;
            set => SetProperty(ref _listDataDown, value);
        }

        public IEnumerable<TopRealtime> ListDataMostActive
        {
            get => _listDataMostActive;
            set => SetProperty(ref _listDataMostActive, value);
        }

        public bool IsVisibleData
        {
            get => _isVisibleData;
            set => SetProperty(ref _isVisibleData, value);
        }

        public bool IsProcess
        {
            get => _isProcess;
            set => SetProperty(ref _isProcess, value);
        }

        public bool IsRequestWhenBackHome { get; set; }

        /// <summary>
        /// Locale for the chart, fixed by the language read once in the constructor; any language
        /// id other than the Vietnamese one yields "EN".
        /// </summary>
        public string ChartLocale
        {
            get
            {
                if (_language == AppSettings.LanguageVI.Id)
                    return "VI";
                return "EN";
            }
        }

        public DelegateCommand ExpandChartCommand { get; set; }

        /// <summary>
        /// Only wires up state; no data is fetched until navigation reaches this page.
        /// </summary>
        public IndexDetailPageViewModel(
                INavigationService _navigationService,
                ITranslateService translateService,
                IInfoService infoService,
                IPropertyService propertyService,
                IPushService marketService
            ) : base(_navigationService)
        {
            this._navigationService = _navigationService;
            // Starts with an empty IndexDto so the bindings and IndexCodeForChart have an object
            // before navigation fills in the code.
            IndexModel = new IndexDto();
            this._translateService = translateService;
            this._infoService = infoService;
            this._propertyService = propertyService;
            this._marketService = marketService;

            _productTypeIndex = 0;
            // When no "Language" setting is stored, Vietnamese is taken as the default, so
            // ChartLocale returns "VI".
            _language = _propertyService.Exists("Language") ?
                        _propertyService.GetValueAsync<int>("Language") :
                        AppSettings.LanguageVI.Id;

            IsRequestWhenBackHome = false;
            // A new instance starts with the flag false, so this turns it on; GetDataPrice turns
            // it off again in its finally block after the first fetch.
            if (!IsVisibleData)
            {
                IsVisibleData = true;
            }
            // The timer is created stopped here; it only starts when GetMarketStatus sees the
            // market flag set, and each tick awaits a full GetDataPrice refresh.
            _timer = new Timer(TimeSpan.FromSeconds(1), async () =>
            {
                await GetDataPrice();
            });
            ExpandChartCommand = new DelegateCommand(ExpandChart);
        }

        public double HeightOfChart
        {
            get => _heightOfChart;
            set => SetProperty(ref _heightOfChart, value);
        }

        /// <summary>
        /// Toggles between a portrait chart of height 350 and a landscape chart sized from the page
        /// width, and records the mode in App.IsViewChartStockDetail.
        /// </summary>
        private void ExpandChart()
        {
            if (Expandchart)
            {
                Expandchart = false;
                // The width is read before the orientation is forced; for a page 800 wide the
                // chart becomes 800 on Android and 775 on other platforms.
                if (Device.RuntimePlatform == Device.Android)
                {
                    HeightOfChart=Application.Current.MainPage.Width;
                }
                else
                {
                   HeightOfChart=Application.Current.MainPage.Width - 25;
                }
                DependencyService.Get<IOrientationHandler>().ForceLandscape();
                App.IsViewChartStockDetail = true;
            }
            else
            {
                Expandchart = true;
                HeightOfChart = 350;
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
                App.IsViewChartStockDetail = false;
            }
        }

        /// <summary>
        /// Leaving the page stops polling and clears IsActive; if IsActive was true, IsActiveChange
        /// then drops the market event and the login message as well.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _timer?.Stop();
            IsActive = false;
            // Drops the App messages subscribed in OnNavigatedTo so a hidden page no longer
            // refreshes or stops its timer from them.
            MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
            MessagingCenter.Unsubscribe<App>(this, "ForceStopTimer");
        }

        /// <summary>
        /// Prism calls this before OnNavigatedTo, so the index code set here is what the first
        /// GetDataPrice call requests.
        /// </summary>
        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters != null)
            {
                if (parameters.ContainsKey("IndexCode"))
                {
                    var stockCode = parameters["IndexCode"] as string;
                    // Replaces the whole model, so any values from an earlier index are discarded
                    // and only the code is kept until the next fetch.
                    IndexModel = new IndexDto { IndexCode = stockCode };
                    IndexCode = stockCode;
                }
                if (parameters.ContainsKey("IsRequestWhenBackHome"))
                {
                    IsRequestWhenBackHome = parameters.GetValue<bool>("IsRequestWhenBackHome");
                }
            }
            // Runs even without parameters, in which case the title is built from whatever code
            // the current model holds.
            SetTitlePage();
        }

        /// <summary>
        /// async void is the signature Prism calls; exceptions inside GetDataPrice are caught
        /// there, so the subscriptions below are still made after the first load.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            await GetDataPrice();
            // Refreshes are ignored while inactive; when active it reloads the quote and re-checks
            // the market flag, which may start the timer again.
            MessagingCenter.Subscribe<App>(this, "ForceStartTimer", async (sender) =>
            {
                if (!IsActive)
                {
                    return;
                }
                await GetDataPrice();
                GetMarketStatus();
            });

            // Stops polling whatever IsActive is; only a later ForceStartTimer, market event or
            // activation can start it again through GetMarketStatus.
            MessagingCenter.Subscribe<App>(this, "ForceStopTimer", (sender) =>
            {
                _timer?.Stop();
            });
        }

        /// <summary>
        /// Loads the top list of the given type for the current index; it returns an empty list
        /// rather than null when the service returns null or throws.
        /// </summary>
        public async Task<IEnumerable<TopRealtime>> GetPriceOfTopStockCode(string type)
        {
            var result = new List<TopRealtime>();
            try
            {
                var listStock = await _infoService.GetTopRealtimes(IndexModel.IndexCode, type);
                return listStock != null ? listStock : result;
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
                return result;
            }
        }

        /// <summary>
        /// Builds the page title from a fixed name per known index plus a translated suffix; an
        /// unlisted code leaves TitlePage unchanged.
        /// </summary>
        private void SetTitlePage()
        {
            if (IndexModel == null)
            {
                return;
            }

            switch (IndexModel.IndexCode.ToUpper())
            {
                case "VNI":
                    TitlePage = "VN Index " + _translateService.Translate("1173");
                    break;
                case "HNXINDEX":
                // Both spellings of the HNX code give the same title.
                case "HNX":
                    TitlePage = "HNX Index " + _translateService.Translate("1173");
                    break;
                case "UPCOM":
                    TitlePage = "UPCOM Index " + _translateService.Translate("1173");
                    break;
                case "VN30":
                    TitlePage = "VN30 " + _translateService.Translate("1173");
                    break;
                case "HNX30":
                    TitlePage = "HNX30 " + _translateService.Translate("1173");
                    break;
            }
            // IndexCodeForChart is computed from IndexModel and has no setter of its own, so the
            // view is told to read it again here.
            RaisePropertyChanged(nameof(IndexCodeForChart));
        }
        /// <summary>
        /// Fetches the detail list for the current code; element 0 is the index itself and, when
        /// exactly four elements come back, elements 1 to 3 fill the three extra rows.
        /// </summary>
        private async Task GetDataPrice()
        {
            try
            {
                // The code is saved before the call because the model is replaced by the service's
                // item, and the item is given back this code.
                var indexCode = IndexModel.IndexCode;
                var result = await _infoService.GetIndexDetail(this.IndexModel.IndexCode);
                if (result != null)
                {
                    // Avoids enumerating the result twice when the service already returned an
                    // array.
                    var resultData = result as IndexDto[] ?? result.ToArray();
                    if (resultData.ToList().Count > 0)
                    {
                        resultData.ToList()[0].IndexCode = indexCode;
                        IndexModel = resultData.ToList()[0] ?? new Models.IndexModel
                        {
                            IndexCode = indexCode
                        };
                        // Sign of the change picks the color; for example 1.5 gives the up color,
                        // 0 the reference color and -2 the down color.
                        var changeValue = IndexModel.ChangeValue;
                        if (changeValue > 0)
                        {
                            ColorIndex = AppConstants.ColorConstants.ColorPriceUp;
                        }
                        else if (changeValue == 0)
                        {
                            ColorIndex = AppConstants.ColorConstants.ColorRefPrice;
                        }
                        else
                        {
                            ColorIndex = AppConstants.ColorConstants.ColorPriceDown;
                        }
                        var vol = _translateService.Translate("1141");
                        var val = _translateService.Translate("1142");
                        // With any other count, such as 1 or 3 elements, the extra rows are hidden
                        // and their text and colors keep whatever they held before.
                        if (resultData.ToList().Count == 4)
                        {
                            IsVisible3Index = true;
                            var item1 = resultData.ToList()[1];

                            MatchPrice1 = item1.MarketIndex;
                            // With ArrowIndex A, ChangeIndex "1.2" and ChangePctIndex "0.5" this
                            // gives "(A1.2  0.5%)", with two spaces before the percentage.
                            ChangePrice1 = "(" + item1.ArrowIndex + item1.ChangeIndex + "  " + item1.ChangePctIndex + "%)";
                            TotalQty1 = vol + " " + item1.TotalQttyIndex;
                            TotalValue1 = val + " " + item1.TotalValueIndex;

                            // Each row's color follows the same up, reference and down rule as the
                            // main index, based on its own ChangeIndexValue.
                            if (item1.ChangeIndexValue > 0)
                            {
                                Color1 = AppConstants.ColorConstants.ColorPriceUp;
                            }
                            else if (item1.ChangeIndexValue == 0)
                            {
                                Color1 = AppConstants.ColorConstants.ColorRefPrice;
                            }
                            else
                            {
                                Color1 = AppConstants.ColorConstants.ColorPriceDown;
                            }

                            var item2 = resultData.ToList()[2];
                            MatchPrice2 = item2.MarketIndex;
                            ChangePrice2 = "(" + item2.ArrowIndex + item2.ChangeIndex + "  " + item2.ChangePctIndex + "%)";
                            TotalQty2 = vol + " " + item2.TotalQttyIndex;
                            TotalValue2 = val + " " + item2.TotalValueIndex;

                            if (item2.ChangeIndexValue > 0)
                            {
                                Color2 = AppConstants.ColorConstants.ColorPriceUp;
                            }
                            else if (item2.ChangeIndexValue == 0)
                            {
                                Color2 = AppConstants.ColorConstants.ColorRefPrice;
                            }
                            else
                            {
                                Color2 = AppConstants.ColorConstants.ColorPriceDown;
                            }

                            var item3 = resultData.ToList()[3];
                            MatchPrice3 = item3.MarketIndex;
                            ChangePrice3 = "(" + item3.ArrowIndex + item3.ChangeIndex + "  " + item3.ChangePctIndex + "%)";
                            TotalQty3 = vol + " " + item3.TotalQttyIndex;
                            TotalValue3 = val + " " + item3.TotalValueIndex;

                            if (item3.ChangeIndexValue > 0)
                            {
                                Color3 = AppConstants.ColorConstants.ColorPriceUp;
                            }
                            else if (item3.ChangeIndexValue == 0)
                            {
                                Color3 = AppConstants.ColorConstants.ColorRefPrice;
                            }
                            else
                            {
                                Color3 = AppConstants.ColorConstants.ColorPriceDown;
                            }
                        }
                        else
                        {
                            IsVisible3Index = false;
                        }
                    }
                    else
                    {
                        // An empty list keeps the previous model but resets the main color to the
                        // reference color.
                        ColorIndex = AppConstants.ColorConstants.ColorRefPrice;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged, so a failed tick leaves the last values on screen and
                // the next tick tries again.
                CrashesHelper.TrackError(e);
            }
            finally
            {
                // Runs on success, failure and an empty result alike, so the flag set in the
                // constructor is cleared after the first attempt.
                if (IsVisibleData)
                {
                    IsVisibleData = false;
                }
            }
        }

        /// <summary>
        /// Reacts to activation changes: deactivation stops polling and drops the market event and
        /// login subscriptions, while activation adds them and refreshes at once.
        /// </summary>
        private void IsActiveChange()
        {
            if (!IsActive)
            {
                _timer?.Stop();
                _marketService.UnSubscribeEventMarket(GetMarketStatus);
                MessagingCenter.Unsubscribe<LoginPageViewModel>(this, ParameterConstant.IsLogin);
            }
            else
            {
                // A login message marks the page inactive, which re-enters this method through the
                // IsActive setter and runs the deactivation branch, and it also drops the App
                // timer messages.
                MessagingCenter.Subscribe<LoginPageViewModel>(this, ParameterConstant.IsLogin, async (sender) =>
                {
                    IsActive = false;
                    MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
                    MessagingCenter.Unsubscribe<App>(this, "ForceStopTimer");
                });
                // The refresh is started without waiting for it, so the market check and
                // subscription below run while the request is still pending.
                GetDataPrice();
                GetMarketStatus();
                // From here on each market event runs GetMarketStatus, so changes in market status
                // start or stop polling while the page is active.
                _marketService.SubscribeEventMarket(GetMarketStatus);
            }
        }

        /// <summary>
        /// Stops the timer and drops the reference so later market events or App messages find it
        /// null and cannot restart it.
        /// </summary>
        public override void Destroy()
        {
            _timer?.Stop();
            _timer = null;
            base.Destroy();
        }

        /// <summary>
        /// Keeps the timer running only while the push service reports that market status should be
        /// checked.
        /// </summary>
        private void GetMarketStatus()
        {
            try
            {
                // While the flag is off, a running timer is stopped, so the last fetched values
                // stay on screen without further requests.
                if (!_marketService.IsCheckMarketStatus)
                {
                    if (_timer != null && _timer.Started)
                    {
                        _timer.Stop();
                    }
                    return;
                }

                // Start is only called on a timer that is not already running, so repeated market
                // events do not restart it.
                if (_timer != null && !_timer.Started)
                {
                    _timer.Start();
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
        }
    }
}

/*
 * Backs an account page with two views: the open positions together with the account's margin
 * status, and a profit and loss list for a date range. Positions and margin arrive in one report
 * reply, which GetPositionsMargin splits into the position list and the margin row before setting
 * the status text and colour. While the page is the active tab, RefreshData starts a timer that
 * repeats the fetch, and leaving the tab stops it. Each arrival by navigation also fetches once.
 * IsProcess is the shared busy flag: callers raise it and the fetch lowers it, while closing
 * positions and picking dates go through navigation to other pages.
 */
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models.Dto;
using GalraVo.Models.FuturesGatewayModel;
using GalraVo.Resources;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Login;
using GalraVo.ViewModels.Sliders;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GalraVo.ViewModels.AccountManagement
{
    /// <summary>
    /// Prism sets IsActive as the page becomes or stops being the shown tab, and that switch is
    /// what starts and stops the periodic refresh.
    /// </summary>
    public class AccountManagementPageViewModel : ViewModelBase, Prism.IActiveAware
    {       
        /// <summary>
        /// Shares this page's navigation and report services; RefreshData has it load positions
        /// before each margin fetch, and OnNavigatedTo copies HasNavigationBar into its
        /// IsNotNotification.
        /// </summary>
        private ClosePositionViewModel _closePositionVM;
        public ClosePositionViewModel ClosePositionVM { get => _closePositionVM; set => SetProperty(ref _closePositionVM, value); }

        private readonly IReportService _reportService;
        private readonly IPageDialogService _pageDialogService;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Raw tables from the last report reply, kept before the position list is filtered.
        /// </summary>
        IEnumerable<PositionsDto> _listPositions;
        IEnumerable<MarginDto> _dataMargin;

        IEnumerable<PositionsDto> dataListPositions;
        public IEnumerable<PositionsDto> DataListPositions { get => dataListPositions; set => SetProperty(ref dataListPositions, value); }

        MarginDto marginView;
        public MarginDto MarginView { get => marginView; set => SetProperty(ref marginView, value); }

        private string _startDate;
        private string _endDate;
        /// <summary>
        /// Busy flag raised by callers before a fetch and lowered by GetPositionsMargin or
        /// ClickSearchTabProfitLoss when their work ends, on success or on error.
        /// </summary>
        private bool isProcess = false;

        private bool _hasNavigationBar = true;
        public bool HasNavigationBar { get => _hasNavigationBar; set => SetProperty(ref _hasNavigationBar, value); }

        public string StartDate { get => _startDate; set => SetProperty(ref _startDate, value); }
        public string EndDate { get => _endDate; set => SetProperty(ref _endDate, value); }

        public bool IsProcess { get => isProcess; set => SetProperty(ref isProcess, value); }
        private int _selectPage;
        /// <summary>
        /// Blocks a second close request while a close page or alert from the first is still open.
        /// </summary>
        private bool _isShowPopup = false;

        private ObservableCollection<ProfitLoss> _profitLosses;
        private ObservableCollection<ProfitLoss> dataListProfitLoss;
        public ObservableCollection<ProfitLoss> DataListProfitLoss { get => dataListProfitLoss; set => SetProperty(ref dataListProfitLoss, value); }
        private bool _isActive;

        private Color colorValueMarginState;
        public Color ColorValueMarginState { get => colorValueMarginState; set => SetProperty(ref colorValueMarginState, value); }
        private bool isRefreshingPositions = false;

        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get => _isActive;
            // The callback runs only when the value actually changes, so setting IsActive to the
            // value it already has neither restarts nor stops the timer.
            set => SetProperty(ref _isActive, value, IsActiveChange);
        }

        private Timer _timerRefesh;

        public bool IsRefreshingPositions { get => isRefreshingPositions; set => SetProperty(ref isRefreshingPositions, value); }

        #region Command
        public ICommand ClosePositionCommand { get; set; }
        public ICommand CloseAllPositionCommand { get; set; }
        public int SelectPage { get => _selectPage; set => SetProperty(ref _selectPage, value); }
        public DelegateCommand ClickSearchTabProfitLossCommand { get; set; }
        public DelegateCommand SelectStartDateCommand { get; set; }
        public DelegateCommand SelectEndDateCommand { get; set; }
        public DelegateCommand RefreshPositionsCommand { get; set; }

        #endregion
        /// <summary>
        /// Runs from the IsActive setter; being async void, the setter returns before the refresh
        /// or stop finishes.
        /// </summary>
        private async void IsActiveChange()
        {
            if (IsActive)
            {
                App.IsActiveAccountManagementPage = true;

                if (!IsProcess)
                {
                    IsProcess = true;                  
                }

                // Starts the timer if needed, then loads positions and margin right away instead
                // of waiting for the first tick.
                await RefreshData();
            }
            else
            {
                App.IsActiveAccountManagementPage = false;

                await StopRefreshData();
            }
        }

        public AccountManagementPageViewModel(
          INavigationService navigationService,
          IReportService reportService,
          IPageDialogService pageDialogService,
         ITranslateService translateService) : base(navigationService)
        {
            _reportService = reportService;
            _pageDialogService = pageDialogService;

            _navigationService = navigationService;

            // Both dates default to today in dd/MM/yyyy, the same text form that OnNavigatedTo
            // writes and GetLossDtoAsync receives.
            var nowDate = DateTime.Today;
            StartDate = nowDate.ToString("dd/MM/yyyy");
            EndDate = nowDate.ToString("dd/MM/yyyy");

            ClosePositionVM = new ClosePositionViewModel(_navigationService, _reportService);
            ClickSearchTabProfitLossCommand = new DelegateCommand(() => ClickSearchTabProfitLoss());

            SelectEndDateCommand = new DelegateCommand(SelectEndDate);

            SelectStartDateCommand = new DelegateCommand(SelectStartDate);

            RefreshPositionsCommand = new DelegateCommand(RefreshPositions);
            ClosePositionCommand = new DelegateCommand<PositionsDto>(ClosePosition);
            CloseAllPositionCommand = new DelegateCommand(CloseAllPosition);

            // Built with a 30-second interval and a callback that runs RefreshData; it is only
            // started by RefreshData and stopped by StopRefreshData.
            _timerRefesh = new Timer(TimeSpan.FromSeconds(30), async () =>
            {
                await RefreshData();
            });
        }

        /// <summary>
        /// GetPositionsMargin returns void, so this does not wait for the report;
        /// IsRefreshingPositions goes back to false as soon as that call reaches its first await.
        /// </summary>
        private void RefreshPositions()
        {
            IsRefreshingPositions = true;
            GetPositionsMargin();

            IsRefreshingPositions = false;
        }

        public async Task RefreshData()
        {
            // The Started check keeps repeated activations from starting the same timer again.
            if (_timerRefesh != null && !_timerRefesh.Started)
            {
                _timerRefesh.Start();
            }
            // The await resumes on the caller's context, so GetPositionsMargin below begins on
            // the same thread that called RefreshData.
            await ClosePositionVM.GetPositionAsync();
            GetPositionsMargin();
        }

        /// <summary>
        /// Stops the periodic fetch; a fetch already in progress still runs to its end.
        /// </summary>
        public async Task StopRefreshData()
        {
            _timerRefesh.Stop();
        }

        private async void CloseAllPosition()
        {
            // Returns at once while an earlier close request is still showing its page or alert.
            if (_isShowPopup)
            {
                return;
            }

            _isShowPopup = true;

            if (DataListPositions != null && DataListPositions.Any())
            {
                // Only positions flagged IsShowClosePosition are sent to the close page as one
                // list under the CloseAllPosition key.
                var closeAllPositions = DataListPositions.Where(x => x.IsShowClosePosition).ToList();

                if (closeAllPositions.Any())
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("CloseAllPosition", closeAllPositions);
                    await NavigationService.NavigateAsync("ClosePositionPage", parameters);
                    _isShowPopup = false;
                    return;
                }
            }
            // Reached when there are no positions or none is flagged for closing; the flag is
            // cleared only after the alert is dismissed.
            await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1250, "OK");
            _isShowPopup = false;
        }

        private async void ClosePosition(PositionsDto position)
        {
            if (_isShowPopup)
            {
                return;
            }
            _isShowPopup = true;

            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ClosePosition", position);
            await NavigationService.NavigateAsync("ClosePositionPage", parameters);
            _isShowPopup = false;
        }

        /// <summary>
        /// Guard that turns away overlapping calls from the timer, navigation and the refresh
        /// command while one fetch is awaiting the report.
        /// </summary>
        bool _isOnlyExecute = false;
        /// <summary>
        /// Fetches positions and margin in one call: Table becomes the margin rows and Table1 the
        /// positions. A null reply empties the position list but leaves the margin view as it was.
        /// Any exception is tracked, lowers IsProcess and may show an alert; in every case the
        /// overlap guard is reset at the end.
        /// </summary>
        private async void GetPositionsMargin()
        {
            if (_isOnlyExecute)
            {
                return;
            }

            _isOnlyExecute = true;

            try
            {
                var res = await _reportService.GetPositionsMarginAsync();
                if (res != null)
                {
                    _dataMargin = res.Table;
                    _listPositions = res.Table1;

                    if (_listPositions != null && _listPositions.Count() > 0)
                    {
                        // Positions whose StockCode contains GB05 are left out; ToList fixes the
                        // result so the view does not re-run the filter on each enumeration.
                        DataListPositions = _listPositions.Where(x => !x.StockCode.Contains("GB05")).ToList();
                    }
                    else
                    {
                        DataListPositions = new List<PositionsDto>();
                    }

                    if (_dataMargin != null)
                    {
                        // Each row in turn becomes MarginView, so after the loop the page shows
                        // the last margin row and its colour.
                        foreach (var i in _dataMargin)
                        {
                            MarginView = i;
                            // For example, a StateCode of 0 sets State to the upper-cased text of
                            // AppResources._1242 and the colour to green; codes 1 to 4 each get
                            // their own resource text and red.
                            switch (MarginView.StateCode)
                            {
                                case 0:
                                    {
                                        MarginView.State = AppResources._1242.ToUpper();
                                        ColorValueMarginState = AppConstants.ColorConstants.ColorFENNEVOGreen;
                                        break;
                                    }

                                case 1:
                                    {
                                        MarginView.State = AppResources._1243.ToUpper();
                                        ColorValueMarginState = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                                        break;
                                    }

                                case 2:
                                    {
                                        MarginView.State = AppResources._1244.ToUpper();
                                        ColorValueMarginState = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                                        break;
                                    }

                                case 3:
                                    {
                                        MarginView.State = AppResources._1248.ToUpper();
                                        ColorValueMarginState = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                                        break;
                                    }

                                case 4:
                                    {
                                        MarginView.State = AppResources._1249.ToUpper();
                                        ColorValueMarginState = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                                        break;
                                    }

                                default:
                                    {
                                        // Other codes keep the server's State text, only
                                        // upper-cased; a null State here throws and ends in the
                                        // catch block.
                                        MarginView.State = MarginView.State.ToUpper();
                                        ColorValueMarginState = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                                        break;
                                    }

                            }
                            // MarginDto raises no change of its own: the status is read again
                            // once State holds the app's text.
                            RaisePropertyChanged(nameof(MarginView));
                        }
                    }
                }
                else
                {
                    DataListPositions = new List<PositionsDto>();
                }

                // Lowers the busy flag raised by OnNavigating, OnNavigatedTo or IsActiveChange.
                if (IsProcess)
                {
                    IsProcess = false;
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
                if (IsProcess)
                {
                    IsProcess = false;
                }
                // The error alert is skipped while another error dialog or the login page is
                // already showing, so errors do not stack dialogs.
                if (!ErrorCodeHelper.IsAppearingDialog && !LoginPageViewModel.IsAppearingLogin)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1017, AppResources._1110, "OK");
                }
            }

            // The catch does not rethrow, so this line runs after both success and failure and
            // lets the next fetch through.
            _isOnlyExecute = false;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            App.IsActiveAccountManagementPage = false;
        }
        /// <summary>
        /// Fetches once per arrival unless a fetch is already marked busy.
        /// </summary>
        private void OnNavigating(INavigationParameters parameters)
        {
            if (IsProcess) return;
            ClosePositionVM.IsNotNotification = HasNavigationBar;
            IsProcess = true;
            GetPositionsMargin();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The fetch starts before the parameters are read, so IsNotNotification first gets the
            // current HasNavigationBar and is set again below if the notification key is present.
            OnNavigating(parameters);
            App.IsActiveAccountManagementPage = true;
            if (parameters == null) return;
            // Arriving with the notification parameter hides the navigation bar and passes that
            // state to the close view model.
            if (parameters.ContainsKey(GalraVo.Configurations.AppConstants.TradingConstants.NotificationParameter))
            {
                HasNavigationBar = false;
                ClosePositionVM.IsNotNotification = HasNavigationBar;
            }
            if (parameters != null && parameters.ContainsKey("page"))
            {
                SelectPage = (int)parameters.GetValue<int>("page");
            }
            // Because of the else branch, only one date is applied per arrival: when both keys are
            // present, EndDate is ignored.
            if (parameters.ContainsKey(AppConstants.ParameterConstant.StartDate))
            {
                var startDate = (DateTime)parameters[AppConstants.ParameterConstant.StartDate];
                StartDate = startDate.ToString("dd/MM/yyyy");
            }
            else
                if (parameters.ContainsKey(AppConstants.ParameterConstant.EndDate))
            {
                var endDate = (DateTime)parameters[AppConstants.ParameterConstant.EndDate];
                EndDate = endDate.ToString("dd/MM/yyyy");
            }
            // A true DetailPostion value fetches again unless a fetch is already busy; false
            // returns at once.
            if (parameters.ContainsKey("DetailPostion"))
            {
                if ((bool)parameters["DetailPostion"])
                {
                    if (!IsProcess)
                    {
                        IsProcess = true;
                        GetPositionsMargin();
                    }
                }
                else return;
            }

           
        }

        private async void SelectEndDate()
        {
            NavigationParameters parameters = new NavigationParameters();
            // OnNavigatedTo reads a DateTime under this same key into EndDate.
            parameters.Add(AppConstants.ParameterConstant.EndDate, 2);
          
            await NavigationService.NavigateAsync("CalendarPage", parameters);
        }

        private async void SelectStartDate()
        {
            NavigationParameters parameters = new NavigationParameters();
            // OnNavigatedTo reads a DateTime under this same key into StartDate.
            parameters.Add(AppConstants.ParameterConstant.StartDate, 1);
            await NavigationService.NavigateAsync("CalendarPage", parameters);
        }

        /// <summary>
        /// Unlike GetPositionsMargin, this awaits the load, so the busy flag stays up until the
        /// profit and loss list is built.
        /// </summary>
        private async void ClickSearchTabProfitLoss()
        {
            if (!IsProcess)
            {
                IsProcess = true;
            }

            await GetDataProfitLoss();

            if (IsProcess)
            {
                IsProcess = false;
            }
        }

        /// <summary>
        /// Builds the list by walking the rows in order and adding a day-total row after each run
        /// of rows with the same TradingDate. For example, rows (d1, 10), (d1, -3), (d2, 5) give:
        /// row 10, row -3, a d1 total of 7, row 5, a d2 total of 5. A null reply leaves the current
        /// list unchanged; an empty reply clears it.
        /// </summary>
        private async Task GetDataProfitLoss()
        {
            try
            {
                var dataReturn = await _reportService.GetLossDtoAsync(StartDate, EndDate);

                if (dataReturn != null)
                {
                    var dataProfitLossDtos = new ObservableCollection<ProfitLossDto>(dataReturn);
               
                    var dateCheck = "";
                    // Running total of Profit2 for the current date run.
                    var dateFist = (Double)0;
                    if (dataProfitLossDtos.Count == 0)
                    {
                        DataListProfitLoss = new ObservableCollection<ProfitLoss>();
                    }
                    else
                    {
                        dateCheck = dataProfitLossDtos[0].TradingDate;
                        dateFist = dateFist + dataProfitLossDtos[0].Profit2;
                        _profitLosses = new ObservableCollection<ProfitLoss>();
                        _profitLosses.Add(AddObjectProfitLoss(dataProfitLossDtos[0]));

                        for (int i = 1; i < dataProfitLossDtos.Count; i++)
                        {
                            // Only neighbouring rows are merged: a date that comes back after
                            // another date gets a second, separate total row.
                            if (dataProfitLossDtos[i].TradingDate.Equals(dateCheck))
                            {
                                dateFist = dateFist + dataProfitLossDtos[i].Profit2;
                            }
                            else
                            {
                                var daySum = new ProfitLoss();
                                // The total row's TradingDate holds the AppResources._1123 text, a
                                // space and the date, and is marked SumDate rather than
                                // NotSumDate.
                                daySum.TradingDate = AppResources._1123 + " " + dateCheck.ToString();
                                daySum.Profit2 = dateFist;
                                daySum.NotSumDate = false;
                                daySum.SumDate = true;
                                // A total of exactly zero counts as not positive and gets red.
                                if (daySum.Profit2 > 0)
                                {
                                    daySum.ColorItemList = AppConstants.ColorConstants.ColorFENNEVOGreen;
                                }
                                else
                                {
                                    daySum.ColorItemList = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                                }

                                _profitLosses.Add(daySum);
                                dateCheck = dataProfitLossDtos[i].TradingDate;
                                dateFist = dataProfitLossDtos[i].Profit2;
                            }

                            _profitLosses.Add(AddObjectProfitLoss(dataProfitLossDtos[i]));
                        }

                        // The loop only closes a run when the date changes, so the last run's
                        // total is added here.
                        var lastDaySum = new ProfitLoss();
                        lastDaySum.TradingDate = AppResources._1123 + " " + dateCheck.ToString();
                        lastDaySum.Profit2 = dateFist;

                        lastDaySum.NotSumDate = false;
                        lastDaySum.SumDate = true;
                        if (lastDaySum.Profit2 > 0)
                        {
                            lastDaySum.ColorItemList = AppConstants.ColorConstants.ColorFENNEVOGreen;
                        }
                        else
                        {
                            lastDaySum.ColorItemList = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                        }

                        _profitLosses.Add(lastDaySum);
                        // The finished collection is assigned once, so the view gets one change
                        // notification rather than one for each added row.
                        DataListProfitLoss = _profitLosses;                      
                    }
                }
            }
            catch(Exception e)
            {
                CrashesHelper.TrackError(e);
                if (!ErrorCodeHelper.IsAppearingDialog && !LoginPageViewModel.IsAppearingLogin)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1017, AppResources._1110, "OK"); 
                }
            }           
        }

        /// <summary>
        /// Copies one report row into a display row marked NotSumDate, coloured green when Profit2
        /// is above zero and red otherwise. A null input or any exception during the copy returns
        /// null, and the exception is tracked.
        /// </summary>
        private ProfitLoss AddObjectProfitLoss(ProfitLossDto profitLossDto)
        {
            try
            {
                if (profitLossDto == null)
                {
                    return null;
                }

                var profitLoss = new ProfitLoss();
                profitLoss.ClientCode = profitLossDto.ClientCode;
                profitLoss.TradingDate = profitLossDto.TradingDate;
                profitLoss.StockCode = profitLossDto.StockCode;
                profitLoss.OpenBuy = profitLossDto.OpenBuy;
                profitLoss.OpenSell = profitLossDto.OpenSell;
                profitLoss.PriorClosePrice = profitLossDto.PriorClosePrice;
                profitLoss.IntradayBuy = profitLossDto.IntradayBuy;
                profitLoss.IntradayBuyAvgPrice = profitLossDto.IntradayBuyAvgPrice;
                profitLoss.IntradaySell = profitLossDto.IntradaySell;
                profitLoss.IntradaySellAvgPrice = profitLossDto.IntradaySellAvgPrice;
                profitLoss.CloseBuy = profitLossDto.CloseBuy;
                profitLoss.CloseSell = profitLossDto.CloseSell;
                profitLoss.CloseBalance = profitLossDto.CloseBalance;
                profitLoss.ClosePrice = profitLossDto.ClosePrice;
                profitLoss.Profit = profitLossDto.Profit;
                profitLoss.Profit2 = profitLossDto.Profit2;
                profitLoss.NotSumDate = true;
                profitLoss.SumDate = false;
                if (profitLoss.Profit2 > 0)
                {
                    profitLoss.ColorItemList = AppConstants.ColorConstants.ColorFENNEVOGreen;
                }
                else
                {
                    profitLoss.ColorItemList = AppConstants.ColorConstants.ColorFENNEVOSellRed;
                }
                return profitLoss;
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
                return null;
            }          
        }
    }
}

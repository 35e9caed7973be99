/*
 * View model for a page with two history tabs, orders and traded results, each with its own start
 * and end date kept as dd/MM/yyyy text, starting at yesterday through today. The date buttons open
 * CalendarPage and record which tab asked in _isSelectOrderHis. The picked date comes back through
 * OnNavigatedTo and is written into that tab's field. The search commands check the range with
 * ValidateDate, then ask the report service and replace the bound list, with _isRequesting and
 * IsProcess keeping searches from overlapping. Arriving with a notification parameter hides the
 * navigation bar and runs a one-day trade search.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Models.Dto;
using GalraVo.Services.Report;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants.TradingConstants;

namespace GalraVo.ViewModels.OrderHistory
{
    public class OrderHistoryPageViewModel : ViewModelBase
    {
        #region Variable
        /// <summary>
        /// Midnight of the day 90 days before construction, fixed for the life of the view model; a
        /// start date earlier than this is rejected by ValidateDate and warned about on return from
        /// the calendar.
        /// </summary>
        private readonly DateTime _limitedDate;

        private readonly IReportService _reportService;
        private readonly IPageDialogService _pageDialogService;

        private string _startDateOrderHis;
        private string _endDateOrderHis;

        /// <summary>
        /// Two guards: _isRequesting is raised before validation, so a second tap during validation
        /// or a search is dropped; IsProcess is raised only once the service call is about to
        /// start, and both are cleared in the search methods' finally blocks.
        /// </summary>
        private bool _isProcess;
        private bool _isRequesting;

        private IEnumerable<TradedResultHistory> _listDataTradedResultHistory;
        private IEnumerable<OrderHistoryObj> _listDataOrderHistory;
        private string _startDateTradeHis;
        private string _endDateTradeHis;
        /// <summary>
        /// Set by SelectStartDate and SelectEndDate just before opening the calendar and read in
        /// OnNavigatedTo to route the returned date; one flag serves both pickers, so the last
        /// picker opened decides which tab receives the date.
        /// </summary>
        private bool _isSelectOrderHis;

        private bool _hasNavigationBar;
        /// <summary>
        /// Set to 1 when the page is reached with a "page" parameter; the meaning of each index
        /// belongs to the view.
        /// </summary>
        private int _selectTab;
        public int SelectTab
        {
            get => _selectTab;
            set
            {
                SetProperty(ref _selectTab, value);
            }
        }
        #endregion
        #region Property
        /// <summary>
        /// Date fields stay in dd/MM/yyyy text, because ValidateDate parses them with that exact
        /// pattern and the search methods pass them to the report service unchanged.
        /// </summary>
        public string StartDateOrderHis
        {
            get => _startDateOrderHis;
            set
            {
                SetProperty(ref _startDateOrderHis, value);
            }
        }
        public string EndDateOrderHis
        {
            get => _endDateOrderHis;
            set
            {
                SetProperty(ref _endDateOrderHis, value);
            }
        }

        public string StartDateTradeHis
        {
            get => _startDateTradeHis;
            set
            {
                SetProperty(ref _startDateTradeHis, value);
            }
        }
        public string EndDateTradeHis
        {
            get => _endDateTradeHis;
            set
            {
                SetProperty(ref _endDateTradeHis, value);
            }
        }

        /// <summary>
        /// Each successful search replaces this sequence as a whole, and a null response leaves the
        /// previous one in place.
        /// </summary>
        public IEnumerable<TradedResultHistory> ListDataTradedResultHistory
        {
            get => _listDataTradedResultHistory;
            set
            {
                SetProperty(ref _listDataTradedResultHistory, value);
            }
        }
        public IEnumerable<OrderHistoryObj> ListDataOrderHistory
        {
            get => _listDataOrderHistory;
            set
            {
                SetProperty(ref _listDataOrderHistory, value);
            }
        }
        #endregion
        #region Command
        public DelegateCommand ClickSearchTabTradeHistoryCommand { get; set; }
        public DelegateCommand ClickSearchTabOrderHistoryCommand { get; set; }

        /// <summary>
        /// A parameter of "0" targets the order history dates; any other string targets the trade
        /// history dates.
        /// </summary>
        public DelegateCommand<string> SelectStartDateCommand { get; set; }
        public DelegateCommand<string> SelectEndDateCommand { get; set; }
        #endregion

        #region Property
        public bool IsProcess
        {
            get => _isProcess;
            set => SetProperty(ref _isProcess, value);
        }
        public bool HasNavigationBar
        {
            get => _hasNavigationBar;
            set => SetProperty(ref _hasNavigationBar, value);
        }
        #endregion
        #region Constructor
        public OrderHistoryPageViewModel(
            INavigationService navigationService,
            IReportService reportService,
            IPageDialogService pageDialogService) : base(navigationService)
        {
            _reportService = reportService;
            _pageDialogService = pageDialogService;

            // Empty lists give the bindings a non-null source before any search has run.
            ListDataOrderHistory = new List<OrderHistoryObj>();
            ListDataTradedResultHistory = new List<TradedResultHistory>();

            // Yesterday's midnight, so both tabs start with a two-day range ending today.
            var yesterday = DateTime.Now.AddDays(-1).Date;
            var today = DateTime.Today;
            StartDateOrderHis = yesterday.ToString("dd/MM/yyyy");
            EndDateOrderHis = today.ToString("dd/MM/yyyy");

            StartDateTradeHis = yesterday.ToString("dd/MM/yyyy");
            EndDateTradeHis = today.ToString("dd/MM/yyyy");

            ClickSearchTabTradeHistoryCommand = new DelegateCommand(ClickSearchTabTradeHistory);
            ClickSearchTabOrderHistoryCommand = new DelegateCommand(ClickSearchTabOrderHistory);

            SelectStartDateCommand = new DelegateCommand<string>(SelectStartDate);
            SelectEndDateCommand = new DelegateCommand<string>(SelectEndDate);

            _limitedDate = DateTime.Now.AddDays(-90).Date;
        }
        #endregion
        #region Override
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            App.IsActiveOrderHistoryPage = false;
        }

        /// <summary>
        /// Runs before OnNavigatedTo; the bar is shown by default and hidden only when a
        /// notification parameter is present, even if its value is not a string.
        /// </summary>
        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            HasNavigationBar = true;
            if (parameters.ContainsKey(TradingConstants.NotificationParameter))
            {
                HasNavigationBar = false;
                // A string not in dd/MM/yyyy makes ParseExact throw, and nothing in this method
                // catches it.
                if (parameters[TradingConstants.NotificationParameter] is string tradeDateOld)
                {
                    // A notification searches a single day: start and end both become the trade
                    // date. The date comes as dd/MM/yyyy, as the notification page writes it, and
                    // is rewritten as dd/MM/yyyy to match ValidateDate.
                    EndDateTradeHis = StartDateTradeHis = DateTime.ParseExact(tradeDateOld, "dd/MM/yyyy", null).ToString("dd/MM/yyyy");
                    // Not awaited, since the method is async void, so navigation continues while
                    // the search runs.
                    ClickSearchTabTradeHistory();
                }
            }
            // Only the presence of the key is checked; its value is never read.
            if (parameters.ContainsKey("page"))
            { 
                SelectTab = 1;
            }
        }

        /// <summary>
        /// Receives the date chosen on CalendarPage as a DateTime under StartDate or EndDate; the
        /// cast throws if the value is of another type, and when both keys are present only the
        /// start date is applied.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            App.IsActiveOrderHistoryPage = true;
            if (parameters is null)
            {
                return;
            }

            if (parameters.ContainsKey(ParameterConstant.StartDate))
            {
                var startDate = (DateTime)parameters[ParameterConstant.StartDate];
                //Extension: validate date after selecting
                {
                    // The alert is not awaited and the date is still stored below; the later
                    // search rejects it through ValidateDate.
                    if (startDate.Date < _limitedDate)
                    {
                        _pageDialogService.DisplayAlertAsync(
                            Resources.AppResources._1001,
                            Resources.AppResources._1350,
                            "OK");
                    }
                }
                if (_isSelectOrderHis)
                {
                    StartDateOrderHis = startDate.ToString("dd/MM/yyyy");
                }
                else
                {
                    StartDateTradeHis = startDate.ToString("dd/MM/yyyy");
                }
            }
            else if (parameters.ContainsKey(ParameterConstant.EndDate))
            {
                var endDate = (DateTime)parameters[ParameterConstant.EndDate];
                //Extension: validate date after selecting
                {
                    if (endDate.Date < _limitedDate)
                    {
                        _pageDialogService.DisplayAlertAsync(
                            Resources.AppResources._1001,
                            Resources.AppResources._1350,
                            "OK");
                    }
                }
                if (_isSelectOrderHis)
                {
                    EndDateOrderHis = endDate.ToString("dd/MM/yyyy");
                }
                else
                {
                    EndDateTradeHis = endDate.ToString("dd/MM/yyyy");
                }
            }
        }
        #endregion
        #region Action
        /// <summary>
        /// Order search: validate the range, fetch all listed statuses for it, then replace
        /// ListDataOrderHistory; failures are logged and may show a generic alert.
        /// </summary>
        public async void ClickSearchTabOrderHistory()
        {
            if (_isRequesting)
            {
                return;
            }
            _isRequesting = true;
            if (!ValidateDate(StartDateOrderHis, EndDateOrderHis))
            {
                _isRequesting = false;
                return;
            }
            try
            {
                // Returning here still runs the finally block, which clears both IsProcess and
                // _isRequesting.
                if (IsProcess)
                {
                    return;
                }
                IsProcess = true;

                // Nine OrderStatus values joined by commas with no spaces, sent as the status
                // filter.
                var statuses = OrderStatus.Accepted + "," +
                               OrderStatus.Cancelled + "," +
                               OrderStatus.Expired + "," +
                               OrderStatus.Inprocess + "," +
                               OrderStatus.Modified + "," +
                               OrderStatus.PartyTraded + "," +
                               OrderStatus.Rejected + "," +
                               OrderStatus.Traded + "," +
                               OrderStatus.Pending;
                var response = await _reportService.GetOrderHistoryAsync(StartDateOrderHis, EndDateOrderHis, statuses);


                if (response != null)
                {
                    ListDataOrderHistory = response;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                // The generic failure alert is skipped while ErrorCodeHelper reports a dialog
                // showing or the login page is appearing.
                if (!ErrorCodeHelper.IsAppearingDialog && !Login.LoginPageViewModel.IsAppearingLogin)
                {
                    await _pageDialogService.DisplayAlertAsync(
                        Resources.AppResources._1001,
                        Resources.AppResources._1110,
                        "OK");
                }
            }
            finally
            {
                IsProcess = false;
                _isRequesting = false;
            }
        }

        /// <summary>
        /// Same flow as the order search but without a status filter; it shares _isRequesting, so a
        /// trade search and an order search cannot run at the same time.
        /// </summary>
        private async void ClickSearchTabTradeHistory()
        {
            if (_isRequesting)
            {
                return;
            }
            _isRequesting = true;
            if (!ValidateDate(StartDateTradeHis, EndDateTradeHis))
            {
                _isRequesting = false;
                return;
            }

            try
            {
                if (IsProcess)
                {
                    return;
                }
                IsProcess = true;
                var response = await _reportService.GetTradedResultHistoryAsync(StartDateTradeHis, EndDateTradeHis);

                if (response != null)
                {
                    ListDataTradedResultHistory = response;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                if (!ErrorCodeHelper.IsAppearingDialog && !Login.LoginPageViewModel.IsAppearingLogin)
                {
                    await _pageDialogService.DisplayAlertAsync(
                        Resources.AppResources._1001,
                        Resources.AppResources._1110,
                        "OK");
                }
            }
            finally
            {
                IsProcess = false;
                _isRequesting = false;
            }
        }

        /// <summary>
        /// Sends EndDate with value 2 and the chosen tab's current end date under Date; the answer
        /// returns through OnNavigatedTo.
        /// </summary>
        private async void SelectEndDate(string selected)
        {
            _isSelectOrderHis = selected == "0";
            var navigationParam = new NavigationParameters
            {
                { ParameterConstant.EndDate, 2 },
                { ParameterConstant.Date, selected == "0" ? EndDateOrderHis : EndDateTradeHis },
            };

            await NavigationService.NavigateAsync("CalendarPage", navigationParam);
        }

        /// <summary>
        /// Sends StartDate with value 1 and the chosen tab's current start date under Date; the
        /// answer returns through OnNavigatedTo.
        /// </summary>
        private async void SelectStartDate(string selected)
        {
            _isSelectOrderHis = selected == "0";
            var navigationParam = new NavigationParameters
            {
                { ParameterConstant.StartDate, 1 },
                { ParameterConstant.Date, selected == "0" ? StartDateOrderHis : StartDateTradeHis },
            };

            await NavigationService.NavigateAsync("CalendarPage", navigationParam);
        }



        /// <summary>
        /// Returns false with alert 1351 when the end is before the start, and false with alert
        /// 1350 when the start is before _limitedDate; for example, a start 91 days back fails
        /// while equal start and end dates within the window pass. Only the start is checked
        /// against the limit, and alerts are not awaited, so the result returns at once.
        /// </summary>
        public bool ValidateDate(string fromDate, string toDate)
        {
            try
            {
                var dateFrom = DateTime.ParseExact(fromDate, "dd/MM/yyyy", null);
                var dateTo = DateTime.ParseExact(toDate, "dd/MM/yyyy", null);

                if (dateTo < dateFrom)
                {
                    _pageDialogService.DisplayAlertAsync(
                        Resources.AppResources._1001,
                        Resources.AppResources._1351,
                        "OK");
                    return false;
                }

                if (dateFrom < _limitedDate)
                {
                    _pageDialogService.DisplayAlertAsync(
                        Resources.AppResources._1001,
                        Resources.AppResources._1350,
                        "OK");
                    return false;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
            // Also reached after a parse failure, since the catch only logs the error, so
            // unparsable text counts as valid.
            return true;
        }
        #endregion
    }
}

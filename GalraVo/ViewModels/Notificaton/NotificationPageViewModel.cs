/*
 * Drives the notification list page. It loads notifications from the local database service, shows
 * them twenty at a time, and inserts newly received ones fetched from the notification service.
 * The navigation hooks fix the order of work: OnNavigatingTo raises the busy flag and subscribes
 * to the App's received-notification message; OnNavigatedTo loads the list, calls UpdateNotiStatus
 * with "ALL" and resets the badge count; OnNavigatedFrom unsubscribes and passes unread local
 * items to the database service. The initial load, refresh and load-more share the paging state in
 * _allNoti, _countData and _numberLoadMore, and _maxScheduleDate is the cursor for incremental
 * fetches. Tapping an item opens its URL, opens an order or account page, or hands off to another
 * app.
 */
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Converters;
using GalraVo.DependencyServices;
using GalraVo.Helpers;
using GalraVo.Models.Notification;
using GalraVo.Resources;
using GalraVo.ViewModels.Info;
using GalraVo.ViewModels.Order;
using GalraVo.Views.Info;
using Prism;
using Prism.Commands;
using Prism.Commands.Internals;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using GalraVo.Services.Notification;
using GalraVo.Services.Database;
using GalraVo.Core;
using GalraVo.Services.DateTimes;
using GalraVo.Services.Report;
using GalraVo.Services.PushQuoteService;

namespace GalraVo.ViewModels.Notificaton
{
    class MoneyNotiPageViewModel
    {
        public MoneyNotiPageViewModel()
        {

        }
    }
    public class NotiPageViewModel : ViewModelBase
    {
        private IDateTimeService _dateTimeService;
        private IPushService _marketStatusService;
        private ICredentialsService _credentialsService;
        private IDatabaseService _databaseService;
        private readonly INavigationService _navigationService;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Bound by the page; GetListNoti and RefreshDataNoti replace the whole collection, while
        /// LoadMoreNoti and UpDateNoti add to it in place.
        /// </summary>
        private ObservableCollection<NotiModelExtension> _listNoti;
        /// <summary>
        /// Full result of the last database load. ListNoti shows a prefix of it, and LoadMoreNoti
        /// extends that prefix.
        /// </summary>
        IEnumerable<NotiModelExtension> _allNoti;
        /// <summary>
        /// Count of _allNoti, taken at load time so LoadMoreNoti can decide when paging is
        /// exhausted.
        /// </summary>
        int _countData;
        /// <summary>
        /// Cleared in OnNavigatingTo and set in GetListNoti's finally block. The
        /// received-notification handler ignores messages until it is true, so nothing is inserted
        /// into a list that is about to be replaced.
        /// </summary>
        bool _isListLoaded;

        bool _hasNavigationBar;
        /// <summary>
        /// Set true on every navigation to the page, and false when the OverViewParameter key is
        /// passed.
        /// </summary>
        public bool HasNavigationBar
        {
            get => _hasNavigationBar;
            set => SetProperty(ref _hasNavigationBar, value);
        }

        public ObservableCollection<NotiModelExtension> ListNoti
        {
            get { return _listNoti; }
            set
            {
                SetProperty(ref _listNoti, value);
            }
        }

        public DelegateCommand MenuBackCommand { get; set; }
        public DelegateCommand<NotiModelExtension> ShowMaxLineLabelCommand { get; set; }

        /// <summary>
        /// Read from the "Language" property when it exists; otherwise the Vietnamese setting's Id
        /// is used.
        /// </summary>
        public int CurrentLanguageId { get; set; }
        private IPropertyService _propertyService;

        bool _isLoadViewNoti;
        /// <summary>
        /// Busy flag and reentrancy guard for DetailNotification and LoadMore. It is held true from
        /// OnNavigatingTo until GetListNoti finishes, so load-more is ignored during the first
        /// load.
        /// </summary>
        public bool IsLoadViewNoti
        {
            get { return _isLoadViewNoti; }
            set { SetProperty(ref _isLoadViewNoti, value); }
        }
        bool _isRefreshNoti;
        /// <summary>
        /// RefreshDataNoti sets this back to false in its finally block, so the refresh indicator
        /// stops even when loading fails.
        /// </summary>
        public bool IsRefreshNoti
        {
            get { return _isRefreshNoti; }
            set { SetProperty(ref _isRefreshNoti, value); }
        }

        /// <summary>
        /// Number of items currently paged in. It starts at 20 and grows by _numberItemPage on each
        /// load-more. Both loads take this many items, so a refresh after two load-mores shows up
        /// to 60.
        /// </summary>
        int _numberLoadMore = 20;
        int _numberItemPage = 20;

        /// <summary>
        /// Epoch-time cursor passed to GetNotiList. It is set from the first list item after a load
        /// and from the newest fetched item in UpDateNoti.
        /// </summary>
        long _maxScheduleDate;

        public ICommand LoadMoreCommand { get; set; }
        public ICommand RefreshDataNotiCommand { get; set; }
        public ICommand DetailNotificationCommand { get; set; }
        public DelegateCommand MenuSetCommand { get; set; }

        public NotiPageViewModel(INavigationService navigationService, INotificationService notificationService, IDatabaseService databaseService,
           IPropertyService propertyService, ICredentialsService credentialsService, IPushService marketStatusService, IDateTimeService dateTimeService) : base(navigationService)
        {
            this._dateTimeService = dateTimeService;
            _marketStatusService = marketStatusService;
            this._credentialsService = credentialsService;
            _propertyService = propertyService;
            _databaseService = databaseService;
            _navigationService = navigationService;
            _notificationService = notificationService;

            MenuBackCommand = new DelegateCommand(async () => await MenuBack());
            ShowMaxLineLabelCommand = new DelegateCommand<NotiModelExtension>(async (NotiModelExtension obj) => await ShowMaxLineLabel(obj));

            CurrentLanguageId = _propertyService.Exists("Language") ? _propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;

            MenuSetCommand = new DelegateCommand(MenuSetClick);
            RefreshDataNotiCommand = new Command(async () => await RefreshDataNoti());
            LoadMoreCommand = new Command(async () => await LoadMore());
            DetailNotificationCommand = new Command<NotiModelExtension>(DetailNotification);
        }

        private async void MenuSetClick()
        {
            await _navigationService.NavigateAsync("SettingNotiPage");
        }
        /// <summary>
        /// Ignored while the busy flag is set. URL-type notifications open in the system browser,
        /// but only when their navigation icon is shown. Other types route on TargetApp and type;
        /// any type not named in a switch does nothing.
        /// </summary>
        private async void DetailNotification(NotiModelExtension obj)
        {
            try
            {
                if (IsLoadViewNoti) return;
                IsLoadViewNoti = true;
                if (obj != null)
                {
                    if (AppConstants.TradingConstants.NotiTypeHasUrl.Contains(obj.Type))
                    {
                        if (obj.IsShowIconNavigationNoti)
                        {
                            await Xamarin.Essentials.Browser.OpenAsync(obj.Url, BrowserLaunchMode.SystemPreferred);
                        }
                    }
                    else
                    {
                        var getDate = obj.ScheduleDateTmp.Date;
                        var type = StringToEnumConverter.ToEnum<NotificationType>(obj.Type);

                        // Futures notifications open a modal page and receive the notification
                        // date as dd/MM/yyyy. An order match dated today goes to TodayOrdersPage,
                        // and an older one goes to OrderHistoryPage.
                        if (obj.TargetApp == "FUTURES")
                        {
                            var parameters = new NavigationParameters();
                            parameters.Add(AppConstants.TradingConstants.NotificationParameter, getDate.ToString("dd/MM/yyyy"));
                            var isToday = DateTime.Now.Date == getDate;

                            switch (type)
                            {
                                case NotificationType.SuccessfulOrderMatching:
                                    parameters.Add("page", 1);
                                    await _navigationService.NavigateAsync(isToday ? "NavigationPage/TodayOrdersPage" : "NavigationPage/OrderHistoryPage", parameters, useModalNavigation: true, animated: true);
                                    break;
                                case NotificationType.BalanceAtTheBeginningOfTheDay:
                                    await _navigationService.NavigateAsync("NavigationPage/AccountManagementPage", parameters, useModalNavigation: true, animated: true);
                                    break;
                                case NotificationType.PayMoneyFu:
                                    parameters.Add("page", 1);
                                    await _navigationService.NavigateAsync("NavigationPage/AccountManagementPage", parameters, useModalNavigation: true, animated: true);
                                    break;
                                case NotificationType.WithdrawMoneyFu:
                                    parameters.Add("page", 1);
                                    await _navigationService.NavigateAsync("NavigationPage/AccountManagementPage", parameters, useModalNavigation: true, animated: true);
                                    break;
                            }
                        }
                        else
                        {
                            // For these types a "+"-joined string is saved: the type name, the
                            // ticks of the current time plus 20 seconds, the ticks of the
                            // notification date, and the URL. The other app is then launched by
                            // URL, and its store page is opened if the launch returns false.
                            switch (type)
                            {
                                case NotificationType.SuccessfulOrderMatching:
                                case NotificationType.BalanceAtTheBeginningOfTheDay:
                                case NotificationType.PayMoneyTra:
                                case NotificationType.WithdrawMoneyTra:
                                case NotificationType.InvestmentReport:
                                    var newNotiContent = $"{type}+{DateTime.Now.AddSeconds(20).Ticks}+{getDate.Ticks}+{obj.Url}";
                                    _credentialsService.SaveNotiTra(newNotiContent);

                                    //check open fuApp
                                    var launchApp = await DependencyService.Get<IAppHandler>().LaunchApp(AppConstants.ChangeApp.Url);
                                    //if not open find store and show
                                    if (!launchApp)
                                        await DependencyService.Get<IAppHandler>().LaunchStore();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
            finally
            {
                // Runs even when navigation or the launch throws, so later taps are not blocked.
                IsLoadViewNoti = false;
            }
        }

        /// <summary>
        /// Appends synchronously despite returning a Task; the busy flag drops out repeated
        /// scroll-end triggers.
        /// </summary>
        private async Task LoadMore()
        {
            if (IsLoadViewNoti) return;
            IsLoadViewNoti = true;
            LoadMoreNoti();
            IsLoadViewNoti = false;
        }
        /// <summary>
        /// Loads the same way as GetListNoti. The current list stays in place when the update
        /// returns false or the result is empty, and _maxScheduleDate is not touched.
        /// </summary>
        private async Task RefreshDataNoti()
        {
            try
            {
                DateHelper.DateTimeNow = await _dateTimeService.VietNameDateTime();
                if (await _databaseService.UpdateNotification())
                {
                    _allNoti = await _databaseService.GetAllNotifycation();
                    if (_allNoti != null && _allNoti.Any())
                    {
                        _countData = _allNoti.Count();
                        ListNoti = new ObservableCollection<NotiModelExtension>(_allNoti.Take(_numberLoadMore));
                    }
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
            finally
            {
                IsRefreshNoti = false;
            }
        }

        /// <summary>
        /// Toggles between 2 lines and an effectively unlimited 9999 lines. Any other starting
        /// value becomes 2.
        /// </summary>
        private Task ShowMaxLineLabel(NotiModelExtension noti)
        {
            if (noti != null)
                noti.MaxLinesLabelSubContent = noti.MaxLinesLabelSubContent == 2 ? 9999 : 2;

            return Task.FromResult(0);
        }
        /// <summary>
        /// Example with 45 items: the first page holds 20. The first load-more adds items 21–40 and
        /// sets the count to 40. The second adds 41–45 and sets it to 60. The third returns early
        /// because 60 &gt; 45.
        /// </summary>
        private void LoadMoreNoti()
        {
            try
            {
                if (_allNoti != null && _allNoti.Any())
                {
                    if (_numberLoadMore > _countData) return;

                    _allNoti.Skip(_numberLoadMore).Take(_numberItemPage)
                            .ForEach(x =>
                            {
                                ListNoti.Add(x);
                            });

                    _numberLoadMore += _numberItemPage;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Prepares state before the page shows. The busy flag and the cleared _isListLoaded stay
        /// in effect until GetListNoti completes.
        /// </summary>
        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            HasNavigationBar = true;
            if (parameters.ContainsKey(AppConstants.ParameterConstant.OverViewParameter))
            {
                HasNavigationBar = false;
            }

            App.IsActiveNotiPage = true;

            if (!IsLoadViewNoti)
            {
                IsLoadViewNoti = true;
            }
            _isListLoaded = false;

            // Subscribed on each arrival and removed in OnNavigatedFrom, so only one handler is
            // live while the page is shown.
            MessagingCenter.Subscribe<App>(this, AppConstants.ParameterConstant.ReceivedNotification, async (sender) =>
            {
                if (!_isListLoaded) return;
                await UpDateNoti();
            });
        }
        /// <summary>
        /// Loads first and then calls UpdateNotiStatus("ALL"). The badge count is reset only after
        /// both awaits.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await GetListNoti();
            await UpdateStatusNotiDBService();

            CountNotificationHelper.GetInstance().ResetCountNoti();
        }

        /// <summary>
        /// Stops incoming-message handling before the read-status write, then clears the App's
        /// active-page flag.
        /// </summary>
        public async override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            MessagingCenter.Unsubscribe<App>(this, AppConstants.ParameterConstant.ReceivedNotification);
            await UpdateStatusNotiDBRealm();
            App.IsActiveNotiPage = false;
        }
      
        /// <summary>
        /// Fetches only items after _maxScheduleDate and advances the cursor to the newest one.
        /// Items are inserted at index 0 in ascending order, so 10:00 then 10:05 leaves 10:05 on
        /// top. They go into ListNoti only; _allNoti and _countData keep their load-time values.
        /// </summary>
        private async Task UpDateNoti()
        {
            try
            {
                DateHelper.DateTimeNow = await _dateTimeService.VietNameDateTime();

                var allNoti = await _notificationService.GetNotiList(_maxScheduleDate);
                if (allNoti != null && allNoti.Any())
                {
                    _maxScheduleDate = DateHelper.ConvertStringToEpochTime(allNoti.Max(x => x.ScheduleDateTmp).ToString());
                    foreach (var item in allNoti.OrderBy(x => x.ScheduleDateTmp))
                    {
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            ListNoti.Insert(0, item);
                        });
                    }
                }
                await UpdateStatusNotiDBService();
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
       
      
        public async Task MenuBack()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Passes items whose ReadStatus is "0" to the database service. Only items from the last
        /// database load are considered.
        /// </summary>
        private async Task UpdateStatusNotiDBRealm()
        {
            try
            {
                if (_allNoti != null && _allNoti.Any())
                {
                    var noti = _allNoti.Where(x => string.Equals(x.ReadStatus, "0"));

                    if (noti != null && noti.Any())
                    {
                        await _databaseService.UpdateStatusNotification(noti);
                    }
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
        /// <summary>
        /// Errors are logged and swallowed, so a failure here does not stop the navigation hooks
        /// that call it.
        /// </summary>
        private async Task UpdateStatusNotiDBService()
        {
            try
            {
                await _notificationService.UpdateNotiStatus("ALL");
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
        /// <summary>
        /// Called from OnNavigatedTo. It always leaves ListNoti non-null, using an empty collection
        /// when there is no data or an error. The finally block opens the way for incremental
        /// updates and load-more.
        /// </summary>
        public async Task GetListNoti()
        {
            try
            {
                DateHelper.DateTimeNow = await _dateTimeService.VietNameDateTime();

                if (await _databaseService.UpdateNotification())
                {
                    _allNoti = await _databaseService.GetAllNotifycation();
                    if (_allNoti != null && _allNoti.Any())
                    {
                        _countData = _allNoti.Count();
                        ListNoti = new ObservableCollection<NotiModelExtension>(_allNoti.Take(_numberLoadMore));
                    }
                }

                if(ListNoti!=null && ListNoti.Any())
                {
                    // The cursor comes from the first item shown. If the update returned false,
                    // that item belongs to the list already present.
                    _maxScheduleDate = DateHelper.ConvertStringToEpochTime(ListNoti[0].ScheduleDate);
                }else
                {
                    ListNoti = new ObservableCollection<NotiModelExtension>();
                }
               
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                ListNoti = new ObservableCollection<NotiModelExtension>();
            }
            finally
            {
                _isListLoaded = true;
                IsLoadViewNoti = false;
            }
        }
    }
    class OrderNotiPageViewModel
    {
        public OrderNotiPageViewModel()
        {

        }
    }
}

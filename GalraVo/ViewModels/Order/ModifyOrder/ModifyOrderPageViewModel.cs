/*
 * Backs the pending-orders page. It shows PendingOrderViewModel's list, keeps it fresh with a
 * repeating timer, and opens cancel or modify detail pages for a chosen order. Prism's
 * IActiveAware drives the lifecycle: becoming active loads the list, starts the timers and
 * subscribes to market-status events, and becoming inactive (also forced in OnNavigatedFrom) stops
 * both timers and unsubscribes. Market-status callbacks start or stop the pending-list timer, and
 * IsProcess keeps a timer tick from overlapping a fetch already running. A collapsible money bar
 * runs its own timer only while expanded.
 */
using GalraVo.Configurations;
using GalraVo.Helpers;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Services.Report;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Services.Dialogs;
using GalraVo.Services.Order;
using GalraVo.Services.Account;
using GalraVo.ViewModels.Sliders.ModifyOrder;
using Prism.Commands;
using GalraVo.Models.Dto.Sliders.Pending;
using System.Collections.Generic;
using Prism;
using Prism.AppModel;
using GalraVo.ViewModels.Info;
using GalraVo.Services.PushQuoteService;
using GalraVo.Infrastructure;
using GalraVo.Resources;

namespace GalraVo.ViewModels.Order.ModifyOrder
{
    public class ModifyOrderPageViewModel : ViewModelBase, IActiveAware
    {
        PendingOrderViewModel pendingOrderVM;
        /// <summary>
        /// Calls RefreshListPending every TimerMoneyBar seconds. It is created stopped and started
        /// by RefreshListPending or by a market-status callback.
        /// </summary>
        Timer _timerGetListPending;

        bool _isActive;
        bool _isProcess;
        /// <summary>
        /// The setter runs IActiveChanges whenever the value actually changes, which starts or
        /// stops all background work.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value, IActiveChanges); }
        }
        /// <summary>
        /// Set for the length of a timed fetch so overlapping ticks return early.
        /// </summary>
        public bool IsProcess
        {
            get { return _isProcess; }
            set { SetProperty(ref _isProcess, value); }
        }

        MoneyBarViewModel _moneyBarVM;
        public MoneyBarViewModel MoneyBarVM
        {
            get { return _moneyBarVM; }
            set { SetProperty(ref _moneyBarVM, value); }
        }

        bool _isExpander;
        public bool IsExpander
        {
            get { return _isExpander; }
            set
            {
                SetProperty(ref _isExpander, value);
            }
        }

        public ICommand NavigationCancelCommand { get; set; }
        public ICommand NavigationModifyCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        public ICommand MoneyBarVisibilityChangeCommand { get; }

        public DelegateCommand<string> MenuOrdersCommand { get; set; }

        public event EventHandler IsActiveChanged;

        Prism.Navigation.INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private IReportService _reportService;
        /// <summary>
        /// Tracks whether the money bar is expanded and so decides whether its timer should run.
        /// </summary>
        bool _moneyBarVisible;
        bool _isRefreshing;
        /// <summary>
        /// Set when a cancel or modify page is opened and cleared in OnNavigatedTo, so a double tap
        /// opens only one detail page per visit.
        /// </summary>
        bool _isShowPopup;

        private IPushService _marketService;

        public ModifyOrderPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IReportService reportService, IPushService marketService) : base(navigationService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _reportService = reportService;
            _marketService = marketService;

            PendingOrderVM = new(navigationService);
            MoneyBarVM = new MoneyBarViewModel(true, _navigationService);
            NavigationCancelCommand = new DelegateCommand<PendingOrderExtend>(CancelCommand);
            NavigationModifyCommand = new DelegateCommand<PendingOrderExtend>(ModifyCommand);
            RefreshCommand = new DelegateCommand(RefreshData);
            MoneyBarVisibilityChangeCommand = new DelegateCommand(MoneyVarVisibilityChange);
            MenuOrdersCommand = new DelegateCommand<string>(key => MenuOrders(key));

            _moneyBarVisible = false;
            IsExpander = false;
            // Builds the timer without starting it.
            _timerGetListPending = new(TimeSpan.FromSeconds(AppConstants.TradingConstants.TimerMoneyBar), async () => await RefreshListPending());
        }

        /// <summary>
        /// Keys "1", "2" and "3" open today's orders, order history and account management; any
        /// other key does nothing.
        /// </summary>
        private async void MenuOrders(string key)
        {
            switch (key)
            {
                case "1":
                    await _navigationService.NavigateAsync("TodayOrdersPage");
                    break;

                case "2":
                    await _navigationService.NavigateAsync("OrderHistoryPage");     
                    break;

                case "3":
                    await _navigationService.NavigateAsync("AccountManagementPage");

                    break;
            }
        }

        /// <summary>
        /// Flips the expander and drives the money bar timer from the old state. Starting
        /// collapsed, the first call starts the timer and the second stops it.
        /// </summary>
        private void MoneyVarVisibilityChange()
        {
            IsExpander = !IsExpander;
            if (_moneyBarVisible)
            {
                if(MoneyBarVM != null)
                MoneyBarVM.StopTimer();
            }
            else
            {
                if (MoneyBarVM != null)
                    MoneyBarVM.StartTimer();
            }
            _moneyBarVisible = !_moneyBarVisible;
        }

        /// <summary>
        /// Reloads when the RequestListPending key is present and re-enables detail navigation on
        /// return.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey(AppConstants.TradingConstants.RequestListPending))
            {
                await RefreshListPending();
            }

            _isShowPopup = false;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            IsActive = false;
        }

        /// <summary>
        /// Makes sure the periodic timer runs, then fetches with "0" unless a fetch is already in
        /// progress.
        /// </summary>
        public async Task RefreshListPending()
        {
            if (_timerGetListPending != null)
            {
                if (!_timerGetListPending.Started)
                    _timerGetListPending.Start();
            }

            if (IsProcess)
            {
               
                return;
            }
            IsProcess = true;
            await PendingOrderVM.GetAutoListPendingOrder("0");
            IsProcess = false;
        }

        /// <summary>
        /// Passes the order's OrderID, ATranID and BuySell, in that order, under the "CancelOrder"
        /// key.
        /// </summary>
        async void CancelCommand(PendingOrderExtend obj)
        {
         
            if (obj == null) return;
            if (_isShowPopup) return;
            _isShowPopup = true;

            List<string> list = new()
            {
                obj.OrderID, obj.ATranID, obj.BuySell
            };

            var parameters = new NavigationParameters { { "CancelOrder", list } };
            await _navigationService.NavigateAsync("DetailCancelPage", parameters);
        }

        /// <summary>
        /// Orders with a ConditionType get an alert and no navigation. This check comes before the
        /// popup guard, so the guard is not set for them.
        /// </summary>
        async void ModifyCommand(PendingOrderExtend obj)
        {
            if (obj == null) return;

            if (obj.ConditionType != null)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1276, "OK");
                return;
            }

            if (_isShowPopup) return;
            _isShowPopup = true;

            List<string> list = new()
            {
                obj.OrderID, obj.ATranID, obj.BuySell
            };

            var parameters = new NavigationParameters { { "ModifyOrder", list } };
            await _navigationService.NavigateAsync("DetailModifyPage", parameters);
        }

        /// <summary>
        /// Refresh path. It sets IsRefreshing around a "0" fetch and does not consult IsProcess.
        /// </summary>
        private async void RefreshData()
        {
            IsRefreshing = true;
            await PendingOrderVM.GetAutoListPendingOrder("0");
            IsRefreshing = false;
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }

        public PendingOrderViewModel PendingOrderVM
        {
            get { return pendingOrderVM; }
            set { SetProperty(ref pendingOrderVM, value); }
        }

      

        /// <summary>
        /// Activation loads with "1", starts the timers, applies the current market status once,
        /// and then subscribes for changes. Deactivation stops both timers and unsubscribes the
        /// same handler.
        /// </summary>
        async void IActiveChanges()
        {
            if (IsActive)
            {
                await PendingOrderVM.GetAutoListPendingOrder("1");
                await StartTimer();

                // subscribe event check market status
                GetMarketStatus();
                _marketService.SubscribeEventMarket(GetMarketStatus);
            }
            else
            {
                StopTimer();
                
                // unsubscribe event check market status
                _marketService.UnSubscribeEventMarket(GetMarketStatus);
            }
          
        }

        /// <summary>
        /// Starts the pending-list timer when IsCheckMarketStatus is true and stops it otherwise.
        /// Started is checked first, so repeated events do not restart a running timer.
        /// </summary>
        private async void GetMarketStatus()
        {
            try
            {
                if (_marketService.IsCheckMarketStatus)
                {
                    if (_timerGetListPending != null)
                    {
                        if (!_timerGetListPending.Started)
                            _timerGetListPending.Start();
                    }
                }
                else
                {
                    if (_timerGetListPending != null)
                    {
                        if (_timerGetListPending.Started)
                            _timerGetListPending.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }

        }

        /// <summary>
        /// The money bar timer starts only if the bar is expanded. The pending-list timer and a
        /// fetch always follow.
        /// </summary>
        public async Task StartTimer()
        {
            if (MoneyBarVM != null)
            {
                if (_moneyBarVisible)
                {
                    MoneyBarVM.StartTimer();
                }
            }
            await RefreshListPending();
        }

        /// <summary>
        /// Stops both timers; each is null-checked.
        /// </summary>
        public void StopTimer()
        {
            MoneyBarVM?.StopTimer();
            _timerGetListPending?.Stop();
        }

      
    }
}

/*
 * Drives a shortcut slider that shows either a carousel or one of three detail views (close
 * position, cancel order, modify order), chosen by four IsShow flags. The work is handed to two
 * child view models built in the constructor: ClosePositionVM handles positions and close orders,
 * and PendingOrderVM handles pending orders, cancels and modifies. Most commands check the shared
 * IsLoading flag first and do nothing while another action runs. Two timers call
 * RefreshDataShortCut and RefreshDataPosition, and each timer is started by the first call of its
 * own refresh method and stopped by StopRefresh or StopDataPosition. Buy and sell requests leave
 * this view through MessagingCenter messages sent to the App.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models.Dto;
using GalraVo.Models.Dto.Sliders;
using GalraVo.Models.Dto.Sliders.Pending;
using GalraVo.Resources;
using GalraVo.Services.Order;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Sliders.ModifyOrder;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Sliders
{
  public class ShortCutViewModel : BindableBase
  {
    private ClosePositionViewModel closePositionVM;
    private IPageDialogService _pageDialogService;
    private bool isLoading;
    private bool isShowCarouselView;
    private readonly IReportService _reportService;
    private readonly INavigationService _navigationService;
    private IOrderService _orderService;
    private PendingOrderViewModel pendingOrderVM;
    private bool isShowClosePosition;
    private bool isShowCancelOrder;
    private bool isShowModifyOrder;
    /// <summary>
    /// Built in the constructor with a 30-second interval and a refresh callback, but not started
    /// there; each is started lazily by its own refresh method and stopped by its own stop method.
    /// </summary>
    private Timer _reLoadData;
    private Timer _reLoadDataPosition;
    private List<PendingOrderExtend> _listPendingOrderAll;
    private List<PendingOrderExtend> _listPendingOrder;
    private List<PositionsDto> openPositions = new List<PositionsDto>();

    public bool IsLoading
    {
      get { return isLoading; }
      set { SetProperty(ref isLoading, value); }
    }

    public PendingOrderViewModel PendingOrderVM
    {
      get { return pendingOrderVM; }
      set { SetProperty(ref pendingOrderVM, value); }
    }

    public ClosePositionViewModel ClosePositionVM
    {
      get { return closePositionVM; }
      set { SetProperty(ref closePositionVM, value); }
    }

    /// <summary>
    /// The account's open positions (the positions report, less the GB05 contracts that are never
    /// shown), listed by the close-position view; each can be closed, or all at once.
    /// </summary>
    public List<PositionsDto> OpenPositions
    {
      get { return openPositions; }
      set { SetProperty(ref openPositions, value); }
    }

    public ICommand PlaceSellOrderCommand { get; set; }
    public ICommand PlaceBuyOrderCommand { get; set; }
    public ICommand NavigationCancelAllOrderCommand { get; set; }
    public ICommand NavigationCancelOrderCommand { get; set; }
    public ICommand NavigationModifyOrderCommand { get; set; }
    public ICommand CancelOrderCommand { get; set; }
    public ICommand ModifyOrderCommand { get; set; }
    public ICommand ShowErrorCancelCommand { get; set; }
    public ICommand BackCommand { get; set; }
    public ICommand CloseAllPositionCommand { get; set; }
    public ICommand CloseOnePositionCommand { get; set; }
    public ICommand ShowErrorCommand { get; set; }
    public ICommand OrderClosePostionCommand { get; set; }
    public ICommand GetListPositionCommand { get; set; }

    public bool IsShowCarouselView
    {
      get { return isShowCarouselView; }
      set { SetProperty(ref isShowCarouselView, value); }
    }

    public bool IsShowClosePosition
    {
      get { return isShowClosePosition; }
      set { SetProperty(ref isShowClosePosition, value); }
    }

    public bool IsShowCancelOrder
    {
      get { return isShowCancelOrder; }
      set { SetProperty(ref isShowCancelOrder, value); }
    }

    public bool IsShowModifyOrder
    {
      get { return isShowModifyOrder; }
      set { SetProperty(ref isShowModifyOrder, value); }
    }

    public ShortCutViewModel(
        INavigationService navigationService,
        IReportService reportService,
        IPageDialogService pageDialogService)
    {
      _navigationService = navigationService;

      _reportService = reportService;

      _pageDialogService = pageDialogService;

      // Both child view models get the same navigation service, and the report service is shared
      // with ClosePositionVM, so positions and open positions are read from one source.
      ClosePositionVM = new ClosePositionViewModel(navigationService, reportService);
      PendingOrderVM = new PendingOrderViewModel(navigationService);

      BackCommand = new DelegateCommand(ShowCarouselView);
      ShowErrorCommand = new DelegateCommand<PositionExtend>(ShowErrorClosePosition);
      OrderClosePostionCommand = new DelegateCommand(OrderClosePosition);
      GetListPositionCommand = new DelegateCommand(async () => { await GetListPosition(); });

      NavigationCancelAllOrderCommand = new DelegateCommand(NavigationCancelOrder);
      NavigationCancelOrderCommand = new DelegateCommand<PendingOrderExtend>(NavigationCancelOrder);
      NavigationModifyOrderCommand = new DelegateCommand<PendingOrderExtend>(NavigationModifyCommand);
      CancelOrderCommand = new DelegateCommand(CancelOrder);
      ModifyOrderCommand = new DelegateCommand(ModifyOrder);

      PlaceSellOrderCommand = new DelegateCommand<PositionDto>(PlaceSellOrder);
      PlaceBuyOrderCommand = new DelegateCommand<PositionDto>(PlaceBuyOrder);

      ShowErrorCancelCommand = new DelegateCommand<PendingOrderExtend>(ShowErrorCancel);

      CloseOnePositionCommand = new DelegateCommand<PositionsDto>(CloseOnePosition);
      CloseAllPositionCommand = new DelegateCommand(CloseAllPosition);

      // The carousel is the starting view; the three detail flags default to false.
      IsShowCarouselView = true;

      _reLoadData = new Timer(TimeSpan.FromSeconds(30), async () => {
        await RefreshDataShortCut();
      });

      _reLoadDataPosition = new Timer(TimeSpan.FromSeconds(30), async () => {
        await RefreshDataPosition();
      });
    }


    /// <summary>
    /// Only sends the modify through the child view model; it does not switch back to the carousel.
    /// </summary>
    private async void ModifyOrder()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      await PendingOrderVM.ModifyOrderVM.ModifyOrder();
      IsLoading = false;
    }


    /// <summary>
    /// The view switch is synchronous, so IsLoading here only blocks re-entry within this call.
    /// </summary>
    private void NavigationModifyCommand(PendingOrderExtend pendingOrder)
    {
      if (IsLoading)
      {
        return;
      }

      if (pendingOrder == null)
      {
        return;
      }

      // A pending order with any ConditionType cannot be modified here: an alert is shown, not
      // awaited, and the view stays on the carousel.
      if (pendingOrder.ConditionType != null)
      {
        _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1276, "OK");
        return;
      }

      IsLoading = true;
      // Both flags are flipped rather than set, so the modify view and the carousel stay opposite
      // only if they were opposite before.
      IsShowModifyOrder = !IsShowModifyOrder;
      IsShowCarouselView = !IsShowCarouselView;
      PendingOrderVM.SetModifyOrder(pendingOrder);
      IsLoading = false;
    }


    private async void CancelOrder()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      await PendingOrderVM.CancelOrder();
      IsLoading = false;
    }



    private async void NavigationCancelOrder()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;

      // With no pending orders (null or empty), the same "no data" alert as CloseAllPosition shows
      // and no view changes.
      if (PendingOrderVM.ListPendingOrder != null && PendingOrderVM.ListPendingOrder.ToList().Any())
      {
        IsShowCancelOrder = !IsShowCancelOrder;
        IsShowCarouselView = !IsShowCarouselView;
        PendingOrderVM.GetListCancelOrder();
      }
      else
      {
        await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1250, "OK");
      }

      IsLoading = false;
    }


    /// <summary>
    /// Cancels a single order. Unlike the parameterless overload, it does not check for null or for
    /// an empty list and passes the order straight to GetListCancelOrder.
    /// </summary>
    private void NavigationCancelOrder(PendingOrderExtend position)
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      IsShowCancelOrder = !IsShowCancelOrder;
      IsShowCarouselView = !IsShowCarouselView;
      PendingOrderVM.GetListCancelOrder(position);
      IsLoading = false;
    }


    private async void OrderClosePosition()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      await ClosePositionVM.OrderClosePositon();
      IsLoading = false;
    }


    /// <summary>
    /// Used by the back command. It clears pending-order state and reloads it with mode "1", and
    /// reloads the positions, before hiding the detail views, so the carousel comes back with fresh
    /// data. Modify and cancel are forced off, while the carousel flag is toggled.
    /// </summary>
    private async void ShowCarouselView()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      PendingOrderVM.ResetData();
      // Uses mode "1", while the initial and refresh loads (GetDataShortCut, GetListPosition) use
      // "0".
      await PendingOrderVM.GetAutoListPendingOrder("1");
      await ClosePositionVM.GetPositionAsync();
      await GetOpenPositions();
      IsShowModifyOrder = false;
      IsShowCancelOrder = false;
      IsShowClosePosition = false;
      IsShowCarouselView = !IsShowCarouselView;
      IsLoading = false;
    }


    /// <summary>
    /// Does the same steps as GetDataShortCut, run from GetListPositionCommand.
    /// </summary>
    private async Task GetListPosition()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      await ClosePositionVM.GetPositionAsync();
      await GetOpenPositions();
      await PendingOrderVM.GetAutoListPendingOrder("0");
      IsLoading = false;
    }

    
    /// <summary>
    /// Positions are loaded before pending orders. While IsLoading is set, the call returns at once
    /// without loading, so a timer tick during a user action loads nothing.
    /// </summary>
    public async Task GetDataShortCut()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      await ClosePositionVM.GetPositionAsync();
      await GetOpenPositions();
      await PendingOrderVM.GetAutoListPendingOrder("0");
      IsLoading = false;
    }


    /// <summary>
    /// On the first call the timer is not yet started, so pending orders load with mode "1" and the
    /// timer starts; later calls from the timer skip this block. When the carousel is visible,
    /// GetDataShortCut then reloads with mode "0", so the first call fetches pending orders twice.
    /// </summary>
    public async Task RefreshDataShortCut()
    {
      if (_reLoadData != null && !_reLoadData.Started)
      {
        await PendingOrderVM.GetAutoListPendingOrder("1");
        _reLoadData.Start();
      }

      if (IsShowCarouselView)
      {
        await GetDataShortCut();
      }
    }

    /// <summary>
    /// Stops only the short-cut timer; the position timer keeps running until StopDataPosition.
    /// </summary>
    public void StopRefresh()
    {
      _reLoadData.Stop();
    }

    /// <summary>
    /// A null position does nothing. Otherwise two messages go to the App: the first carries
    /// STOCKCODE, BUYSELL ("SELL") and IsPositionPage, asking for the place-order tab; the second
    /// asks for the popup to close.
    /// </summary>
    public void PlaceSellOrder(PositionDto obj)
    {
      if (obj != null)
      {
        NavigationParameters param = new NavigationParameters();
        param.Add("STOCKCODE", obj.Symbol);
        param.Add("BUYSELL", "SELL");
        param.Add("IsPositionPage", true);
        MessagingCenter.Send<App, INavigationParameters>((App)Application.Current, TradingConstants.RequestChangeTabPlaceOrder, param);
        MessagingCenter.Send((App)Application.Current, TradingConstants.RequestDownPopup);
      }
    }


    /// <summary>
    /// Same as PlaceSellOrder except BUYSELL is "BUY".
    /// </summary>
    public void PlaceBuyOrder(PositionDto obj)
    {
      if (obj != null)
      {
        NavigationParameters param = new NavigationParameters();
        param.Add("STOCKCODE", obj.Symbol);
        param.Add("BUYSELL", "BUY");
        param.Add("IsPositionPage", true);
        MessagingCenter.Send<App, INavigationParameters>((App)Application.Current, TradingConstants.RequestChangeTabPlaceOrder, param);
        MessagingCenter.Send((App)Application.Current, TradingConstants.RequestDownPopup);
      }
    }


    private void ShowErrorClosePosition(PositionExtend position)
    {
      if (position != null)
      {
        ClosePositionVM.ShowErrorMessage(position);
      }
    }


    private void ShowErrorCancel(PendingOrderExtend pendingOrder)
    {
      if (pendingOrder != null)
      {
        PendingOrderVM.ShowErrorMessage(pendingOrder);
      }
    }

    /// <summary>
    /// The position-only refresh run by the position timer; unlike GetDataShortCut it does not
    /// touch pending orders.
    /// </summary>
    public async Task GetPosition()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      await ClosePositionVM.GetPositionAsync();
      await GetOpenPositions();
      IsLoading = false;
    }

    /// <summary>
    /// Reloads OpenPositions from the positions report (the one the account-management positions
    /// tab reads). A failed load keeps the list that was shown.
    /// </summary>
    private async Task GetOpenPositions()
    {
      try
      {
        var result = await _reportService.GetPositionsMarginAsync();
        // A null result keeps the current list, while a result with a null Table1 clears it to an
        // empty list.
        if (result != null)
        {
          // The GB05 test is a case-sensitive substring match, so a code such as "XGB05Y" is also
          // dropped. A null StockCode throws inside the filter, goes to the catch below and leaves
          // the old list in place.
          OpenPositions = result.Table1 == null
            ? new List<PositionsDto>()
            : result.Table1.Where(x => !x.StockCode.Contains("GB05") && x.IsShowClosePosition).ToList();
        }
      }
      catch (Exception ex)
      {
        CrashesHelper.TrackError(ex);
      }
    }

    /// <summary>
    /// Closes one open position: its opposite order goes to the confirm view, which asks for the
    /// trading password and sends it (OrderClosePostionCommand). A failed send alerts at once.
    /// </summary>
    private async void CloseOnePosition(PositionsDto position)
    {
      // The IsShowClosePosition test matches the filter GetOpenPositions applies, so only rows
      // that list would show can be closed.
      if (IsLoading || position == null || !position.IsShowClosePosition)
      {
        return;
      }

      IsLoading = true;
      await ShowConfirmClosePosition(() => ClosePositionVM.ClosePosition(position));
      IsLoading = false;
    }

    /// <summary>
    /// Closes every open position: one opposite order each goes to the confirm view; with nothing
    /// open, the "no data" alert shows instead.
    /// </summary>
    private async void CloseAllPosition()
    {
      if (IsLoading)
      {
        return;
      }

      IsLoading = true;
      // The list is filtered again here on IsShowClosePosition and taken as a fresh list, so the
      // close orders are built from this filtered copy.
      var positions = OpenPositions?.Where(x => x.IsShowClosePosition).ToList();
      if (positions != null && positions.Any())
      {
        await ShowConfirmClosePosition(() => ClosePositionVM.ClosePositionAccountManagement(positions));
      }
      else
      {
        await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1250, "OK");
      }
      IsLoading = false;
    }

    /// <summary>
    /// Starts a fresh list of orders to confirm (with the account's one-time password mode) and
    /// switches from the carousel to the confirm view, as cancel and modify do.
    /// </summary>
    private async Task ShowConfirmClosePosition(Action addOrders)
    {
      // Clearing and resetting must come before addOrders, or orders from an earlier confirm would
      // be sent again together with the new ones.
      ClosePositionVM.ListPosition.Clear();
      ClosePositionVM.ResetData();
      await ClosePositionVM.GetAccountInfo();
      // Runs only after the account info is loaded, so the new orders are added to a list that has
      // already been set up.
      addOrders();
      IsShowClosePosition = !IsShowClosePosition;
      IsShowCarouselView = !IsShowCarouselView;
    }


    /// <summary>
    /// Starts the position timer on the first call, then loads positions on every call; GetPosition
    /// still returns early while IsLoading is set.
    /// </summary>
    public async Task RefreshDataPosition()
    {
      if (_reLoadDataPosition != null && !_reLoadDataPosition.Started)
      {
        _reLoadDataPosition.Start();
      }

      await GetPosition();
    }

    /// <summary>
    /// Stops only the position timer.
    /// </summary>
    public void StopDataPosition()
    {
      _reLoadDataPosition.Stop();
    }
  }
}

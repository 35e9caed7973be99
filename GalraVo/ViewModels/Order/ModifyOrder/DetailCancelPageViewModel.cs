/*
 * Shows one pending order for cancellation and sends the cancel request. On navigation it reads a
 * list of string keys, fetches the order detail from the report service and copies it into a new
 * Order, which refreshes three visibility flags for the price rows. The cancel command takes one
 * of two paths: a pending UP or DOWN conditional order goes to the conditional-cancel call with
 * the client code read at construction, and any other order goes to the plain cancel call by
 * TranID. Both paths share the _isFirst flag, so a second tap is ignored while a request is in
 * flight, and both write a result note onto Order.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models.Dto.Sliders.Pending;
using GalraVo.Resources;
using GalraVo.Services.Order;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Sliders.ModifyOrder;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Order.ModifyOrder
{
    public class DetailCancelPageViewModel : ViewModelBase
    {
        #region Variable
        private readonly IPropertyService _propertyService;
        private readonly IReportService _reportService;
        /// <summary>
        /// Read once from the property service when the view model is built; only the conditional
        /// cancel sends it.
        /// </summary>
        private readonly string _clientCode;

        /// <summary>
        /// Re-entry guard shared by CancelOrder and CancelConditonOrder; it is set before the
        /// service call and cleared in finally, so it is released even when the call throws.
        /// </summary>
        private bool _isFirst;
        private List<PendingOrderExtend> _listPendingOrder;
        private PendingOrderViewModel _pendingOrderVM;
        private IOrderService _orderService;
        private IPageDialogService _pageDialogService;
        private bool _isShowCancelButton;

        /// <summary>
        /// True for OCO and B&amp;B orders. Like the two flags below, it is re-evaluated by the
        /// view only when Order is replaced, because the Order setter raises their change
        /// notifications.
        /// </summary>
        public bool IsVisbleAdjustedPriceView => Order != null && (Order.ConditionTypeValue.Equals("OCO") || Order.ConditionTypeValue.Equals("B&B"));
        /// <summary>
        /// Any non-empty condition type shows the condition price row; an empty or null value hides
        /// it.
        /// </summary>
        public bool IsVisibleConditionPriceView => Order != null && !string.IsNullOrEmpty(Order.ConditionTypeValue);
        /// <summary>
        /// Only B&amp;B shows take profit, so a B&amp;B order shows all three rows and an OCO order
        /// shows all but this one.
        /// </summary>
        public bool IsVisibleTakeProfitPriceView => Order != null && Order.ConditionTypeValue.Equals("B&B");

        public ICommand CancelOrderCommand { get; set; }
        public ICommand BackCommand { get; set; }

        /// <summary>
        /// Set to true in the constructor and to false when a cancel request starts; nothing in
        /// this class sets it back, so after one attempt the button stays hidden whatever the
        /// outcome.
        /// </summary>
        public bool IsShowCancelButton
        {
            get => _isShowCancelButton;
            set => SetProperty(ref _isShowCancelButton, value);
        }

        private ModifyOrderViewModel _modifyOrderVM;
        private DetailPendingOrderExtend _order;
        public DetailPendingOrderExtend Order
        {
            get => _order;
            set
            {
                // Notifications fire only when SetProperty reports a change, that is, when a
                // different instance is assigned; editing fields of the same Order does not
                // refresh the flags.
                if (SetProperty(ref _order, value))
                {
                    RaisePropertyChanged(nameof(IsVisbleAdjustedPriceView));
                    RaisePropertyChanged(nameof(IsVisibleConditionPriceView));
                    RaisePropertyChanged(nameof(IsVisibleTakeProfitPriceView));
                }
            }

        }
        public List<PendingOrderExtend> ListPendingOrder
        {
            get => _listPendingOrder;
            set => SetProperty(ref _listPendingOrder, value);
        }
        public PendingOrderViewModel PendingOrderVM { get => _pendingOrderVM; private set => SetProperty(ref _pendingOrderVM, value); }

        #endregion

        #region Constructor
        public DetailCancelPageViewModel(
            INavigationService navigationService,
            IPropertyService propertyService,
            IReportService reportService) : base(navigationService)
        {
            _propertyService = propertyService;
            _reportService = reportService;
            _clientCode = _propertyService.GetValueAsync<string>("ClientCode");

            CancelOrderCommand = new DelegateCommand(async () => await CancelOrder());
            BackCommand = new DelegateCommand(Back);
            IsShowCancelButton = true;

            // The order and dialog services come from the application container rather than the
            // constructor, and they must be in place before either command runs.
            InstanceService();

            // A placeholder keeps the bindings and the visibility flags working on a non-null
            // Order until the detail arrives in OnNavigatingTo.
            Order = new DetailPendingOrderExtend();
        }
        #endregion

        #region Override
        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // The parameter is a list of strings: items 0 and 1 are passed to
            // GetDetailPendingOrders, and item 2 equal to "B" marks a buy. The list must hold at
            // least three items, since item 2 is read before the try block.
            if (parameters.ContainsKey("CancelOrder"))
            {
                if (parameters["CancelOrder"] is List<string> parameter && parameter != null)
                {
                    if (parameter[2] == "B")
                    {
                        Order.IsBuy = true;
                    }

                    try
                    {
                        // This runs after navigation has begun, so the page first shows the
                        // placeholder Order; a failed fetch is logged and leaves the placeholder
                        // in place.
                        var result = await _reportService.GetDetailPendingOrders(parameter[0], parameter[1]);
                        if (result != null)
                        {
                            // Fields are copied one by one into a fresh instance. For UP and DOWN
                            // condition types Price takes AdjPrice instead: a result with
                            // ConditionType "UP", AdjPrice 25.5 and Price 0 shows 25.5.
                            var newOrder = new DetailPendingOrderExtend
                            {
                                AdjPrice = result.AdjPrice,
                                ATranID = result.ATranID,
                                CondID = result.CondID,
                                ConditionPrice = result.ConditionPrice,
                                ConditionType = result.ConditionType,
                                DateTime = result.DateTime,
                                BuySell = result.BuySell,
                                TakeProfit = result.TakeProfit,
                                TranID = result.TranID,
                                Symbol = result.Symbol,
                                Quantity = result.Quantity,
                                OrderStatus = result.OrderStatus,
                                OrderStatus_VN = result.OrderStatus_VN,
                                Price = result.ConditionType == "UP" || result.ConditionType == "DOWN" ? result.AdjPrice : result.Price,
                                PriceType = result.PriceType
                            };
                            // Replacing Order rather than editing it is what raises the three
                            // visibility notifications.
                            Order = newOrder;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.TrackError();
                    }
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }
        #endregion

        #region Private Methods
        private void InstanceService()
        {
            // Assumes Application.Current is the app's App class, whose Container holds the
            // service registrations.
            var app = (App)Application.Current;
            _orderService = app.Container.Resolve<IOrderService>();
            _pageDialogService = app.Container.Resolve<IPageDialogService>();
        }

        private async Task CancelOrder()
        {
            if (Order == null)
            {
                return;
            }

            var orderTypeName = Order.ConditionTypeValue;
            if (!string.IsNullOrEmpty(orderTypeName))
            {
                // Only a conditional UP or DOWN order whose status is PENDING takes the
                // conditional path; any other combination, including a non-pending UP order, falls
                // through to the plain cancel by TranID.
                if (orderTypeName.Equals("UP") || orderTypeName.Equals("DOWN"))
                {
                    if (Order.OrderStatus.Equals("PENDING"))
                    {
                        await CancelConditonOrder();
                        return;
                    }
                }
            }

            // The guard is checked after the routing above, because CancelConditonOrder checks and
            // sets the same flag itself.
            if (_isFirst)
            {
                return;
            }

            _isFirst = true;

            try
            {
                IsShowCancelButton = false;

                // The trading source sent with the cancel depends only on the runtime platform:
                // Android sends the Android constant, and every other platform sends the iOS one.
                var responseAPI = await _orderService.CancelOrder(Order.TranID, Device.RuntimePlatform == "Android" ? TradingConstants.TradingSource_Android : TradingConstants.TradingSource_iOS);
                // A return of 0 means success; any other value is an error code, which sets the
                // note to the failure text and is turned into a message for the alert.
                if (responseAPI != 0)
                {
                    Order.Note = AppResources._1179;
                    var errMsg = await ErrorCodeHelper.GetErrorMessage((long)responseAPI);
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, errMsg, "OK");
                }
                else
                {
                    Order.Note = AppResources._1180;
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                _isFirst = false;
            }
        }

         private async Task CancelConditonOrder()
        {
            if (_isFirst)
            {
                return;
            }

            _isFirst = true;

            try
            {
                IsShowCancelButton = false;

                // Conditional orders are cancelled by ATranID together with the client code, not
                // by TranID.
                var responseAPI = await _orderService.CancelConditionalOrder(_clientCode, Order.ATranID);
                if (responseAPI != 0)
                {
                    Order.Note = AppResources._1179;
                    var errMsg = await ErrorCodeHelper.GetErrorMessage((long)responseAPI);
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, errMsg, "OK");
                }
                else
                {
                    Order.Note = AppResources._1180;
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                _isFirst = false;
            }
        }

        /// <summary>
        /// Back and GoBackOrder both return with RequestListPending set to true, which the previous
        /// page can read on arrival.
        /// </summary>
        private async void Back()
        {
            var navigationParams = new NavigationParameters
                        {
                            { TradingConstants.RequestListPending, true }
                        };
            await NavigationService.GoBackAsync(navigationParams);
        }

        public async void GoBackOrder()
        {
            var navigationParams = new NavigationParameters
                        {
                            { TradingConstants.RequestListPending, true }
                        };
            await NavigationService.GoBackAsync(navigationParams);
        }

        #endregion
    }
}

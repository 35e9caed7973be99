/*
 * Backs the pending-orders slider: it loads the account's pending orders, lists them, and cancels
 * or modifies them. _listPendingOrderAll keeps the last full list, while ListPendingOrder holds
 * what is displayed: either that full list or a single order picked for cancel. _isCheckListCancel
 * is set by the two GetListCancelOrder overloads and decides whether cancel failures pop up an
 * alert. Services are resolved from the App container rather than injected, and tapping a row
 * opens its detail page through DetailOrderCommand.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models.Dto.Sliders.Pending;
using GalraVo.Resources;
using GalraVo.Services.Order;
using GalraVo.Services.Report;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Sliders.ModifyOrder
{
    public class PendingOrderViewModel : BindableBase
    {
        /// <summary>
        /// Built in the constructor before any row can be selected; SelectedItem runs it on every
        /// tap.
        /// </summary>
        private ICommand DetailOrderCommand;

        private string _clientCode;
        private bool _isShowPopup;
        private ObservableCollection<PendingOrderExtend> _listPendingOrder;
        private INavigationService _navigationService;

        /// <summary>
        /// Last full list from the server; ListPendingOrder is restored from it after a
        /// single-order view.
        /// </summary>
        IEnumerable<PendingOrderExtend> _listPendingOrderAll;

        private IReportService _reportService;
        private IOrderService _orderService;
        private IPageDialogService _pageDialogService;
        private ITranslateService _translateService;
        private IPropertyService _propertyService;
        private bool isShowCancelButton;
        private ModifyOrderViewModel modifyOrderVM;
        private ShortCutViewModel _shortCutVM;
        /// <summary>
        /// True in single-order cancel mode, where each cancel failure shows an alert; in batch
        /// mode, failures only appear as row notes.
        /// </summary>
        private bool _isCheckListCancel;
        private bool _isShowConditionType;
        private string _conditionTypeValue;

        private PendingOrderExtend selectedItem;
        public PendingOrderExtend SelectedItem
        {
            get { return selectedItem; }
            // Runs the detail command for the tapped row, then stores null so the list selection
            // clears and the same row can be tapped again. selectedItem is assigned first, so
            // SetProperty sees a change to null and raises PropertyChanged.
            set
            {
                if (value != null)
                {
                    selectedItem = value;
                    if (DetailOrderCommand.CanExecute(selectedItem))
                    {
                        DetailOrderCommand.Execute(selectedItem);
                    }
                    value = null;
                }

                SetProperty(ref selectedItem, value);
            }
        }

        public ModifyOrderViewModel ModifyOrderVM
        {
            get { return modifyOrderVM; }
            set { SetProperty(ref modifyOrderVM, value); }
        }

        public ShortCutViewModel ShortCutVM
        {
            get { return _shortCutVM; }
            set { SetProperty(ref _shortCutVM, value); }
        }

        public bool IsShowCancelButton
        {
            get => isShowCancelButton;
            set => SetProperty(ref isShowCancelButton, value);
        }

        public bool IsShowConditionType
        {
            get => _isShowConditionType;
            set
            {
                SetProperty(ref _isShowConditionType, value);
                RaisePropertyChanged(nameof(HeightOfHeaderCancelOrderView));
            }
        }

        public string ConditionTypeValue
        {
            get { return _conditionTypeValue; }
            set { SetProperty(ref _conditionTypeValue, value); }
        }

        /// <summary>
        /// The header is taller when the condition line is shown: 100 with it, 70 without.
        /// </summary>
        public double HeightOfHeaderCancelOrderView
        {
            get { return IsShowConditionType ? 100 : 70; }
        }

        public ObservableCollection<PendingOrderExtend> ListPendingOrder
        {
            get { return _listPendingOrder; }
            set { SetProperty(ref _listPendingOrder, value); }
        }

        public PendingOrderViewModel(INavigationService navigationService)
        {
            // Resolves services first; this also reads the client code once, and later conditional
            // cancels reuse it.
            InstanceService();
            ModifyOrderVM = new ModifyOrderViewModel();
            IsShowCancelButton = true;
            DetailOrderCommand = new DelegateCommand<PendingOrderExtend>(ShowDetailOrder);
            _navigationService = navigationService;
        }

        private void InstanceService()
        {
            // Assumes the running Application is App with a Prism container; the cast throws
            // otherwise.
            var app = (App)Application.Current;

            _reportService = app.Container.Resolve<IReportService>();
            _orderService = app.Container.Resolve<IOrderService>();
            _pageDialogService = app.Container.Resolve<IPageDialogService>();
            _translateService = app.Container.Resolve<ITranslateService>();
            _propertyService = app.Container.Resolve<IPropertyService>();
            _clientCode = _propertyService.GetValueAsync<string>(Configurations.AppConstants.ParameterConstant.ClientCode);
        }

        public async Task GetListPendingOrder()
        {
            try
            {
                var result = await _reportService.GetPendingOrders();
                // A null or empty reply gives an empty full list, so the display is cleared rather
                // than left holding old orders.
                if (result != null && result.Any())
                {
                    var listPendingOrder = new List<PendingOrderExtend>();
                    foreach (var item in result)
                    {
                        var Price = "0";
                        // Conditional UP/DOWN orders show their adjusted price: ConditionType "UP"
                        // with AdjPrice "25.5" and Price "25.0" gives a displayed Price of "25.5".
                        if (item.ConditionType == "UP" || item.ConditionType == "DOWN")
                        {
                            Price = item.AdjPrice;
                        }
                        else
                        {
                            Price = item.Price;
                        }
                        listPendingOrder.Add(new PendingOrderExtend()
                        {
                            Symbol = item.Symbol,
                            OrderID = item.OrderID,
                            Quantity = item.Quantity,
                            Price = Price,
                            IsBuy = item.IsBuy,
                            ConditionType = item.ConditionType,
                            ATranID = item.ATranID,
                            DateTime = item.DateTime,
                            AdjPrice = item.AdjPrice,
                            TranID = item.TranID,
                            OrderStatus = item.OrderStatus
                        });
                    }
                    _listPendingOrderAll = listPendingOrder;
                }
                else
                {
                    _listPendingOrderAll = new List<PendingOrderExtend>();
                }
                // A new ObservableCollection replaces the old one, so the binding is told through
                // the property change rather than per item.
                ListPendingOrder = new ObservableCollection<PendingOrderExtend>(_listPendingOrderAll);
            }
            catch (Exception ex)
            {
                // On failure, both lists keep their previous contents.
                CrashesHelper.TrackError(ex);
            }
        }

        public void GetListCancelOrder()
        {
            IsShowConditionType = false;
            // Restores the full list only when one exists; otherwise the displayed list is left as
            // it is.
            if (_listPendingOrderAll != null && _listPendingOrderAll.Any())
            {
                ListPendingOrder = new ObservableCollection<PendingOrderExtend>(_listPendingOrderAll);
            }
            _isCheckListCancel = false;
        }

        /// <summary>
        /// Puts one order in the list for a single cancel, shows its condition in the header and
        /// turns on per-failure alerts.
        /// </summary>
        public void GetListCancelOrder(PendingOrderExtend pendingOrder)
        {
            ListPendingOrder = new ObservableCollection<PendingOrderExtend> { pendingOrder };

            IsShowConditionType = true;
            // The header uses one resource when the order has no condition value, and another
            // followed by the value when it has one.
            ConditionTypeValue = string.IsNullOrEmpty(ListPendingOrder[0].ConditionTypeValue) ? AppResources._1269 : AppResources._1277 + " " + ListPendingOrder[0].ConditionTypeValue;

            _isCheckListCancel = true;
        }

        public async Task CancelOrder()
        {
            try
            {
                // A null or empty list does nothing and sends no refresh message.
                if (ListPendingOrder?.Any() ?? false)
                {
                    // Hides the cancel button for the rest of the run; ResetData shows it again.
                    IsShowCancelButton = false;
                    // Orders are cancelled one at a time, each awaited before the next.
                    foreach (var model in ListPendingOrder)
                    {
                        var conditionType = model.ConditionTypeValue;
                        if (!string.IsNullOrEmpty(conditionType))
                        {
                            // Only orders whose ConditionTypeValue is UP or DOWN and that are
                            // still PENDING go through the conditional cancel; every other order
                            // uses the normal cancel.
                            if (conditionType.Equals("UP") || conditionType.Equals("DOWN"))
                            {
                                // A null OrderStatus throws here; the catch below then stops the
                                // remaining cancels and the refresh message.
                                if (model.OrderStatus.Equals("PENDING"))
                                {
                                    await SendCancelConditonOrder(model);
                                }
                                else
                                    await SendCancelOrder(model);
                            }
                            else
                                await SendCancelOrder(model);
                        }
                        else
                            await SendCancelOrder(model);
                    }
                    // Sent after the loop, so listeners refresh once for the whole batch.
                    MessagingCenter.Send(this, ParameterConstant.RefreshDataPlaceOrder);

                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }


        /// <summary>
        /// Clears each displayed order's cancel result and returns the view to its normal state
        /// before ModifyOrderVM is reset.
        /// </summary>
        public void ResetData()
        {
            if (ListPendingOrder != null && ListPendingOrder.Any())
            {
                foreach (var viewModel in ListPendingOrder)
                {
                    viewModel.ErrorCode = 0;
                    viewModel.Note = "";
                }
            }
            IsShowConditionType = false;
            IsShowCancelButton = true;
            _isCheckListCancel = false;

            ModifyOrderVM.ResetOrder();
        }

        /// <summary>
        /// This is async void, so callers can't await the detail load; a null detail leaves
        /// ModifyOrderVM unchanged.
        /// </summary>
        public async void SetModifyOrder(PendingOrderExtend pendingOrder)
        {
            // Builds the header from translated keys, the same way as the single-order cancel
            // header.
            ConditionTypeValue = string.IsNullOrEmpty(pendingOrder.ConditionTypeValue) ? _translateService.Translate("1269") : _translateService.Translate("1277") + " " + pendingOrder.ConditionTypeValue;

            var result = await _reportService.GetDetailPendingOrders(pendingOrder.OrderID, pendingOrder.ATranID);
            if (result != null)
            {
                // The server detail is copied field by field into the extended type that
                // ModifyOrderVM works with.
                var detailOrder = new DetailPendingOrderExtend()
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
                    Price = result.Price,
                    PriceType = result.PriceType
                };
                await ModifyOrderVM.SetOrder(detailOrder);
            }
        }

        /// <summary>
        /// Does nothing for a row whose ErrorCode is 0, meaning its last cancel succeeded or was
        /// never tried.
        /// </summary>
        public async void ShowErrorMessage(PendingOrderExtend item)
        {
            if (item.ErrorCode != 0)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, await ErrorCodeHelper.GetErrorMessage(item.ErrorCode), "OK");
            }
        }

        public async Task SendCancelOrder(PendingOrderExtend pendingOrderModel)
        {
            try
            {
                // The trading source is the Android constant on Android and the iOS constant on
                // every other platform.
                var errorCode = await _orderService.CancelOrder(pendingOrderModel.ATranID, Xamarin.Forms.Device.RuntimePlatform == "Android" ? Configurations.AppConstants.TradingConstants.TradingSource_Android : Configurations.AppConstants.TradingConstants.TradingSource_iOS);
                // Zero means success; the code is kept on the row for ShowErrorMessage.
                pendingOrderModel.ErrorCode = errorCode;
                if (errorCode != 0)
                {
                    pendingOrderModel.Note = AppResources._1179;
                    pendingOrderModel.ErrorCode = errorCode;
                    // Only single-order mode shows an alert; in batch mode, the row note is the
                    // only sign of failure.
                    if (_isCheckListCancel)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1001, await ErrorCodeHelper.GetErrorMessage(errorCode), "OK");
                    }
                }
                else
                {
                    pendingOrderModel.Note = AppResources._1180;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Unlike SendCancelOrder, this writes ErrorCode only on failure, so after a success the
        /// row keeps its earlier code. It cancels with the client code read at construction.
        /// </summary>
        private async Task SendCancelConditonOrder(PendingOrderExtend pendingOrderModel)
        {
            try
            {
                IsShowCancelButton = false;
                var errorCode = await _orderService.CancelConditionalOrder(_clientCode, pendingOrderModel.ATranID);
                if (errorCode != 0)
                {
                    pendingOrderModel.Note = AppResources._1179;
                    pendingOrderModel.ErrorCode = errorCode;
                    if (_isCheckListCancel)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1001, await ErrorCodeHelper.GetErrorMessage(errorCode), "OK");
                    }
                }
                else
                {
                    pendingOrderModel.Note = AppResources._1180;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// _isShowPopup drops taps that arrive while a navigation is still running, so rapid taps
        /// open only one detail page.
        /// </summary>
        async void ShowDetailOrder(PendingOrderExtend pendingOrder)
        {
            if (_isShowPopup)
                return;

            _isShowPopup = true;
            // The detail page receives the order ID and transaction ID as a two-item list under
            // the DetailOrder key.
            var param = new List<string> { pendingOrder.OrderID, pendingOrder.ATranID };
            NavigationParameters navigationParams = new NavigationParameters();
            navigationParams.Add(Configurations.AppConstants.ParameterConstant.DetailOrder, param);

            // The page's name: no DetailOrderPage class is built (yet) for nameof to name.
            await _navigationService.NavigateAsync("DetailOrderPage",navigationParams);
            _isShowPopup = false;
        }

        /// <summary>
        /// Polling variant: the NewData flag in the first Table1 row says whether anything changed.
        /// If it is empty or "0", the method returns at once and both lists stay as they are.
        /// </summary>
        public async Task GetAutoListPendingOrder(string login = "1")
        {
            try
            {
                var result = await _reportService.GetAutoPendingOrders(login);
                if (result != null)
                {
                    if (result.Table1 != null && result.Table1.Any())
                    {
                        // ToArray()[0] takes the first Table1 row; the Any() check above ensures
                        // it exists.
                        var newData = result.Table1.ToArray()[0]?.NewData;
                        if (string.IsNullOrEmpty(newData) || newData == "0")
                        {
                            return;
                        }
                        // With new data, the full list is reset first, so an empty Table leaves an
                        // empty display.
                        _listPendingOrderAll = new List<PendingOrderExtend>();
                        var listData = result.Table;
                        if (listData != null && listData.Any())
                        {
                            var listPendingOrder = new List<PendingOrderExtend>();
                            foreach (var item in listData)
                            {
                                var Price = "0";
                                if (item.ConditionType == "UP" || item.ConditionType == "DOWN")
                                {
                                    Price = item.AdjPrice;
                                }
                                else
                                {
                                    Price = item.Price;
                                }
                                listPendingOrder.Add(new PendingOrderExtend()
                                {
                                    Symbol = item.Symbol,
                                    OrderID = item.OrderID,
                                    Quantity = item.Quantity,
                                    Price = Price,
                                    IsBuy = item.IsBuy,
                                    ConditionType = item.ConditionType,
                                    ATranID = item.ATranID,
                                    DateTime = item.DateTime,
                                    AdjPrice = item.AdjPrice,
                                    TranID = item.TranID,
                                    OrderStatus = item.OrderStatus
                                });
                            }
                            _listPendingOrderAll = listPendingOrder;
                        }
                    }
                }
                else
                {
                    // A null reply clears the display. When Table1 is empty, the full list isn't
                    // rebuilt and the display is made from whatever it already holds.
                    _listPendingOrderAll = new List<PendingOrderExtend>();
                }
                ListPendingOrder = new ObservableCollection<PendingOrderExtend>(_listPendingOrderAll);
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
    }
}

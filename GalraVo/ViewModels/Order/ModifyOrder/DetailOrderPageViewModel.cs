/*
 * Shows a read-only detail view of one pending order. As the page is navigated to, it takes two
 * string keys from the DetailOrder parameter, fetches the detail from the report service and
 * replaces PendingOrderObj with a copy of it, with a placeholder object standing in until then.
 * The back command returns to the previous page without parameters.
 */
using GalraVo.Helpers;
using GalraVo.Models.Dto.Sliders.Pending;
using GalraVo.Services.Report;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;

namespace GalraVo.ViewModels.Order.ModifyOrder
{
    public class DetailOrderPageViewModel : ViewModelBase
    {
        #region Variable
        private readonly IReportService _reportService;

        private DetailPendingOrderExtend _pendingOrderObj;
        public DetailPendingOrderExtend PendingOrderObj { get => _pendingOrderObj; set => SetProperty(ref _pendingOrderObj, value); }

        public DelegateCommand BackCommand { get; set; }
        #endregion

        #region Constructor
        public DetailOrderPageViewModel(
            INavigationService navigationService,
            IReportService reportService) : base(navigationService)
        {
            _reportService = reportService;
            BackCommand = new DelegateCommand(GoBackOrder);

            // Placeholder, so the bindings have an object before the fetch completes.
            PendingOrderObj = new DetailPendingOrderExtend();
        }
        #endregion

        #region Override
        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Items 0 and 1 of the string list are the two arguments to GetDetailPendingOrders, so
            // the list needs at least two items. Unlike the cancel page, no buy/sell flag is read
            // from it.
            if (parameters != null && parameters.ContainsKey("DetailOrder"))
            {
                if (parameters["DetailOrder"] is List<string> parameter && parameter != null)
                {
                    try
                    {
                        var result = await _reportService.GetDetailPendingOrders(parameter[0], parameter[1]);
                        if (result != null)
                        {
                            // For UP and DOWN condition types Price is filled from AdjPrice,
                            // otherwise from Price, so a DOWN order with AdjPrice 10.2 displays
                            // 10.2.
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
                            // Assigning a new instance raises the change notification; a null or
                            // failed fetch keeps the placeholder, and the error is only logged.
                            PendingOrderObj = newOrder;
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
        public async void GoBackOrder()
        {
            // Goes back with no parameters, so the previous page receives no RequestListPending
            // flag.
            await NavigationService.GoBackAsync();
        }
        #endregion
    }
}

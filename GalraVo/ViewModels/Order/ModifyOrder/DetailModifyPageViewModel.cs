/*
 * Loads the details of one pending order and hands them to a ModifyOrderViewModel, which this page
 * exposes and through which changes are submitted. On navigating in, the "ModifyOrder" parameter
 * list supplies two query values and a buy marker. The report service returns the details, which
 * are copied into a new DetailPendingOrderExtend and passed to SetOrder. The modify command
 * forwards to ModifyOrderVM.ModifyOrder behind a busy flag. Both back paths go back with
 * RequestListPending set to true.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Models.Dto.Sliders.Pending;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Sliders.ModifyOrder;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace GalraVo.ViewModels.Order.ModifyOrder
{
    /// <summary>
    /// Loads a pending order into the shared modify form and submits changes through it.
    /// </summary>
    public class DetailModifyPageViewModel : ViewModelBase
    {
        #region Variable
        private readonly IReportService _reportService;
        private ModifyOrderViewModel _modifyOrderVM;
        private List<PendingOrderExtend> _order;
        /// <summary>
        /// Busy flag for ModifyOrder only; it is set before the modify request and cleared after
        /// it.
        /// </summary>
        private bool _isFirst;

        public List<PendingOrderExtend> Order
        {
            get => _order;
            set => SetProperty(ref _order, value);
        }

        /// <summary>
        /// Set without change notification, so bindings do not see a replaced ModifyOrderVM.
        /// </summary>
        public ModifyOrderViewModel ModifyOrderVM { get => _modifyOrderVM; set => _modifyOrderVM = value; }

        public ICommand ModifyOrderCommand { get; set; }
        public ICommand BackCommand { get; set; }
        #endregion

        #region Constructor
        public DetailModifyPageViewModel(
            INavigationService navigationService,
            IReportService reportService) : base(navigationService)
        {
            _reportService = reportService;
            // The form object is created once here and reused for every load, so values such as
            // IsBuy carry over between loads.
            ModifyOrderVM = new ModifyOrderViewModel();
            ModifyOrderCommand = new DelegateCommand(ModifyOrder);
            BackCommand = new DelegateCommand(Back);
        }
        #endregion

        #region Override
        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters.ContainsKey("ModifyOrder"))
            {
                // The list must carry at least three items: the first two are passed to the detail
                // query and the third is "B" for a buy order.
                if (parameters["ModifyOrder"] is List<string> parameter && parameter != null)
                {
                    if (parameter[2] == "B")
                    {
                        // Only a buy order sets the flag; for anything else IsBuy keeps its
                        // current value.
                        ModifyOrderVM.IsBuy = true;
                    }

                    try
                    {
                        // The two values are passed in list order, so callers must keep that
                        // order.
                        var result = await _reportService.GetDetailPendingOrders(parameter[0], parameter[1]);
                        if (result != null)
                        {
                            // Price is copied unchanged; the cancel page instead shows AdjPrice
                            // for UP and DOWN orders.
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
                                Price = result.Price,
                                PriceType = result.PriceType
                            };

                            // The loaded order is kept only inside ModifyOrderVM; SetOrder is
                            // awaited, so a failure there is caught and tracked below.
                            await ModifyOrderVM.SetOrder(newOrder);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the form keeps whatever it held before, including an IsBuy
                        // set above.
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
        /// <summary>
        /// async void because DelegateCommand takes a plain Action, so the command cannot observe
        /// when the modify finishes.
        /// </summary>
        private async void ModifyOrder()
        {
            // Ignores a second tap while the modify request is still running.
            if (_isFirst)
            {
                return;
            }

            _isFirst = true;

            // An exception here leaves _isFirst set, which blocks later modify taps on this page.
            await ModifyOrderVM.ModifyOrder();

            _isFirst = false;
        }

        private async void Back()
        {
            var navigationParams = new NavigationParameters
                        {
                            { TradingConstants.RequestListPending, true }
                        };
            // RequestListPending goes back as true, so the page below receives it whether or not
            // the order was modified.
            await NavigationService.GoBackAsync(navigationParams);
        }

        /// <summary>
        /// Same navigation as Back, but public so code outside the command binding can call it.
        /// </summary>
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

/*
 * Maintains the on-screen list of order templates: it loads the list from the database service,
 * opens the add and detail pages, deletes entries through the template service and saves a new
 * order after a drag. GetListOrderTemplate fills or updates the list and then loads the stock
 * cache that the buy and sell commands look symbols up in, so those commands do nothing until a
 * list load has finished. The _isFirst flag is shared by adding, deleting and saving, so while one
 * of them holds it the others return at once. _isProcessing separately guards the buy and sell
 * navigation. HeightListTemplate is raised by hand when a reload adds items or replaces the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Resources;
using GalraVo.Services.Chart;
using GalraVo.Services.Database;
using GalraVo.Services.Order;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace GalraVo.ViewModels.Order
{
    public class TemplateOrderViewViewModel : ViewModelBase
    {
        private readonly IDatabaseService _databaseService;
        private readonly INavigationService _navigationService;
        private readonly IOrderTemplateService _orderTemplateService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IChartService _chartService;

        #region Variable
        /// <summary>
        /// Symbol cache filled by GetStockSymbol; buy and sell map a template's Symbol to a
        /// StockCode through its DerivativesCode.
        /// </summary>
        private List<ChartObjDto> _listStockBasic;
        private bool _isProcessing;
        private bool _isFirst;
        /// <summary>
        /// Keeps a second tap from stacking another limit alert while the first is still open.
        /// </summary>
        private bool _isShowDisplayAlert;
        private string _stockCode;

        private OrderTemplateModel _orderTemplateModel;
        private ObservableCollection<OrderTemplateModelExtend> _orderTemplateListExtend;
        private bool _isUpdateListTemplate;

        public ObservableCollection<OrderTemplateModelExtend> OrderTemplateListExtend
        {
            get => _orderTemplateListExtend;
            set => SetProperty(ref _orderTemplateListExtend, value);
        }
        public string StockCode
        {
            get => _stockCode;
            set => SetProperty(ref _stockCode, value);
        }
        public OrderTemplateModel OrderTemplateModel
        {
            get => _orderTemplateModel;
            set => SetProperty(ref _orderTemplateModel, value);
        }
        public bool IsUpdateListTemplate
        {
            get => _isUpdateListTemplate;
            set => SetProperty(ref _isUpdateListTemplate, value);
        }

        private ObservableCollection<OrderTemplateModelExtend> _cacheListUpdate;
        /// <summary>
        /// Fixed row height of 45 per template, so five templates give 225. It relies on
        /// OrderTemplateListExtend never being null, which the constructor and every assignment in
        /// this class keep true.
        /// </summary>
        public double HeightListTemplate => OrderTemplateListExtend.Count * 45;

        public DelegateCommand<object> BuyTemplateClickedCommand { get; set; }
        public DelegateCommand<object> SellTemplateClickedCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand AddTemplateCommand { get; set; }
        #endregion

        #region Constructor
        public TemplateOrderViewViewModel(
            INavigationService navigationService,
            IOrderTemplateService orderTemplateService,
            IPageDialogService pageDialogService,
            IChartService chartService,
            IDatabaseService databaseService) : base(navigationService)
        {
            _navigationService = navigationService;
            _orderTemplateService = orderTemplateService;
            _pageDialogService = pageDialogService;
            _chartService = chartService;
            _databaseService = databaseService;

            OrderTemplateListExtend = new ObservableCollection<OrderTemplateModelExtend>();
            BuyTemplateClickedCommand = new DelegateCommand<object>(async (obj) => await BuySellTemplateClicked(obj, true));
            SellTemplateClickedCommand = new DelegateCommand<object>(async (obj) => await BuySellTemplateClicked(obj, false));
            // DeleteCommand is typed to OrderTemplateModelExtend, while the buy and sell commands
            // take object and cast it inside.
            DeleteCommand = new DelegateCommand<OrderTemplateModelExtend>(async (obj) => await CancelTemplateOrder(obj));
            AddTemplateCommand = new DelegateCommand(async () => await AddTemplate());
        }
        #endregion

        #region Private Methods
        private async Task AddTemplate()
        {
            if (_isFirst)
            {
                return;
            }
           
            // Five is the cap: with five or more templates only an alert is shown and no
            // navigation happens.
            if (OrderTemplateListExtend.Count >= 5)
            {
                if (_isShowDisplayAlert)
                {
                    return;
                }
                _isShowDisplayAlert = true;
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1305, "OK");
                _isShowDisplayAlert = false;
            }
            else
            {
                // The current list is handed to the add page under CheckListTemplateOrder, and
                // _isFirst blocks a second add, a delete or a save until NavigateAsync returns.
                _isFirst = true;
                var navigationParams = new NavigationParameters
                {
                    { "CheckListTemplateOrder", OrderTemplateListExtend },
                };
                await _navigationService.NavigateAsync("AddOrderTemplateView", navigationParams);
                _isFirst = false;
            }
        }

        private async Task BuySellTemplateClicked(object obj, bool isBuy)
        {
            // Does nothing until GetStockSymbol has filled a non-empty cache, or while a previous
            // tap is still navigating.
            if (_isProcessing || _listStockBasic == null || _listStockBasic.Count == 0)
            {
                return;
            }

            // The command parameter must be an OrderTemplateModel; anything else is ignored.
            var order = obj as OrderTemplateModel;
            if (order == null)
            {
                return;
            }

            _isProcessing = true;

            // Templates are matched by derivatives code. A template whose symbol has no match, or
            // whose match has no stock code, is ignored, and the flag is released before
            // returning.
            var stockBasic = _listStockBasic.FirstOrDefault(x => x.DerivativesCode == order.Symbol);
            if (stockBasic == null || (stockBasic != null && string.IsNullOrEmpty(stockBasic.StockCode)))
            {
                _isProcessing = false;
                return;
            }
            StockCode = stockBasic.StockCode;
            // The detail page receives the template, the side taken from the command used, and the
            // resolved stock code.
            var navigationParams = new NavigationParameters
                {
                    { "OrderTemplateModel", obj },
                    { "ModifyOrderTemplateIsBuy", isBuy },
                    { "StockCodeOrderTemplate", StockCode }
                };
            await _navigationService.NavigateAsync("DetailOrderTemplateView", navigationParams);

            _isProcessing = false;
        }

        public async Task GetStockSymbol()
        {
            var list = await _databaseService.GetStockSymbolAsync(false);
            // A null result keeps the previous cache rather than clearing it.
            if (list != null)
            {
                _listStockBasic = new List<ChartObjDto>(list);
            }
        }

        public async Task GetListOrderTemplate(bool isReload)
        {
            try
            {
                var response = await _databaseService.GetOrderTemplateModelExtendsAsync(isReload);
                if (response != null)
                {
                    // When items are already shown, they are updated in place by position, so the
                    // same objects stay bound. With three shown and four returned, the first three
                    // take the values of response items 0 to 2 and the fourth is appended. The
                    // response must hold at least as many items as are shown, since each shown
                    // item reads response[index++].
                    if (OrderTemplateListExtend != null && OrderTemplateListExtend.Any())
                    {
                        int index = 0;
                        foreach (var item in OrderTemplateListExtend)
                        {
                            var orderItem = response[index++];
                            item.Symbol = orderItem.Symbol;
                            item.ClientCode = orderItem.ClientCode;
                            item.OrderType = orderItem.OrderType;
                            item.Quantity = orderItem.Quantity;
                            item.Price = orderItem.Price;
                            item.ProfitNo = orderItem.ProfitNo;
                            item.LossNo = orderItem.LossNo;
                            item.Spread = orderItem.Spread;
                            item.Col7 = orderItem.Col7;
                            item.Col8 = orderItem.Col8;
                            item.Col9 = orderItem.Col9;
                            item.Score = orderItem.Score;
                            item.ErrorCode = orderItem.ErrorCode;
                        }

                        if (OrderTemplateListExtend.Count < response.Count)
                        {
                            for (int i = OrderTemplateListExtend.Count; i < response.Count; i++)
                            {
                                OrderTemplateListExtend.Add(response[i]);
                            }

                            // Height is re-raised only when items were appended, because in-place
                            // updates keep the count.
                            RaisePropertyChanged(nameof(HeightListTemplate));
                        }
                    }
                    else
                    {
                        // An empty list is replaced by a fresh collection, which SetProperty
                        // announces; the height is raised by hand.
                        OrderTemplateListExtend = new ObservableCollection<OrderTemplateModelExtend>(response);
                        RaisePropertyChanged(nameof(HeightListTemplate));
                    }
                }
                // The stock cache is refreshed after every load attempt that does not throw, even
                // when the response is null.
                await GetStockSymbol();
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        private async Task CancelTemplateOrder(OrderTemplateModelExtend orderTemplate)
        {
            if (_isFirst)
            {
                return;
            }
            _isFirst = true;

            try
            {
                // OK returns true and the delete goes on; the other button returns false and
                // exits, and finally still clears _isFirst.
                if (!await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1298, "OK", AppResources._1029))
                {
                    return;
                }

                // Score is sent as the identifier of the template to delete.
                var result = await _orderTemplateService.DeleteTemplateOrder(orderTemplate.Score.ToString());
                if (result == 0)
                {
                    // The local removal shows the result at once; the reload with isReload true
                    // then copies the remaining items from the source by position.
                    OrderTemplateListExtend.Remove(orderTemplate);
                    await GetListOrderTemplate(true);
                }
                else
                {
                    // A non-zero result is an error code, turned into a message for the alert; the
                    // list is left as it was.
                    var errMsg = await ErrorCodeHelper.GetErrorMessage(result);

                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, errMsg, "OK");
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

        public async void MoveTo(int oldTemplate, int newTemplate)
        {
            // The move is applied to a copy, and that copy is what UpdateListTemplate saves (the
            // unmoved OrderTemplateListExtend was saved before, so a drag changed nothing). The
            // copy then becomes the list, in the order the list control shows, so the reload below
            // copies the server's rows into the rows they belong to.
            _cacheListUpdate = new ObservableCollection<OrderTemplateModelExtend>(OrderTemplateListExtend.ToList());
            if (_cacheListUpdate != null && _cacheListUpdate.Any())
            {
                Syncfusion.Data.Extensions.FunctionalExtensions.MoveTo(_cacheListUpdate, oldTemplate, newTemplate);
            }
            OrderTemplateListExtend = _cacheListUpdate;

            // UpdateListTemplate returns without saving when an add or delete holds _isFirst, yet
            // the reload still runs. Both awaited calls catch and log their own exceptions, since
            // an async void method has no caller to observe them.
            await UpdateListTemplate(_cacheListUpdate);
            await GetListOrderTemplate(true);
        }

        public async Task UpdateListTemplate(ObservableCollection<OrderTemplateModelExtend> list)
        {
            try
            {
                // The guard sits inside the try, and both the normal path and the catch path clear
                // it, so a failed save does not lock out later adds, deletes or saves.
                if (_isFirst)
                {
                    return;
                }
                _isFirst = true;

                await _orderTemplateService.UpdateListOrderTemplate(list);

                _isFirst = false;
            }
            catch(Exception ex)
            {
                _isFirst = false;
                // Errors go straight to App Center's Crashes.TrackError instead of the TrackError
                // extension used elsewhere in this class.
                Crashes.TrackError(ex);
            }
        }
        #endregion
    }
}

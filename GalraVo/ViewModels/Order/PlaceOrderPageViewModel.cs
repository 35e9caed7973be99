using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Resources;
using GalraVo.Services.Account;
using GalraVo.Services.Database;
using GalraVo.Services.Order;
using GalraVo.Services.Price;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Condition;
using GalraVo.ViewModels.Info;
using GalraVo.ViewModels.Sliders;
using Prism;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.ViewModels.Order
{
    /// <summary>
    /// The place-order tab: a contract, buy or sell, a price type (LO/ATO/ATC/MTL/MOK/MAK), price and
    /// quantity steppers with the recent quantities, and the trading password; beside it the
    /// conditional order form (ConditionOrderVM) and the saved templates (TemplateOrderVM).
    /// </summary>
    public class PlaceOrderPageViewModel : ViewModelBase, IActiveAware
    {
        #region Variable
        private readonly IAccountService _accountService;
        private readonly IOrderService _orderService;
        private readonly IReportService _reportService;
        private readonly IDatabaseService _databaseService;
        private readonly IPropertyService _propertyService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IStockDataService _stockDataService;

        private bool _isActive;
        private bool _isLoaded;
        private bool _isProcessing;
        private bool _moneyBarVisible;
        private string _stockCode;
        private StockPriceWatchlist _stockObject;
        private StockInfoDto _stockInfo;
        private List<ChartObjDto> _listStock;
        private bool _isShowListStock;
        private bool _isShowMenuLayout;
        private bool _isExpander;
        private MoneyBarViewModel _moneyBarVM;
        private bool _isBuy = true;
        private string _priceType = TradingConstants.LOOrder;
        private string _price;
        private string _quantity;
        private string _maxBuyQuantity = "0";
        private string _maxSellQuantity = "0";
        private List<string> _listRecentlyQuantity;
        private string _password;
        private bool _isTypePasswordOneTime;
        private string _resultMessage;
        private int _selectedOrderKind;
        private ConditionOrderViewModel _conditionOrderVM;
        private TemplateOrderViewViewModel _templateOrderVM;

        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value, IsActiveChanges);
        }

        public string StockCode
        {
            get => _stockCode;
            set => SetProperty(ref _stockCode, value);
        }

        /// <summary>
        /// The contract's quotes (three depth levels each side), pushed by the price service.
        /// </summary>
        public StockPriceWatchlist StockObject
        {
            get => _stockObject;
            set => SetProperty(ref _stockObject, value);
        }

        /// <summary>
        /// Reference, ceiling and floor prices and the price step of the contract.
        /// </summary>
        public StockInfoDto StockInfo
        {
            get => _stockInfo;
            set => SetProperty(ref _stockInfo, value);
        }

        public List<ChartObjDto> ListStock
        {
            get => _listStock;
            set => SetProperty(ref _listStock, value);
        }

        public bool IsShowListStock
        {
            get => _isShowListStock;
            set => SetProperty(ref _isShowListStock, value);
        }

        public bool IsShowMenuLayout
        {
            get => _isShowMenuLayout;
            set => SetProperty(ref _isShowMenuLayout, value);
        }

        public bool IsExpander
        {
            get => _isExpander;
            set => SetProperty(ref _isExpander, value);
        }

        public MoneyBarViewModel MoneyBarVM
        {
            get => _moneyBarVM;
            set => SetProperty(ref _moneyBarVM, value);
        }

        public bool IsBuy
        {
            get => _isBuy;
            set
            {
                if (SetProperty(ref _isBuy, value))
                {
                    RaisePropertyChanged(nameof(IsSell));
                    RaisePropertyChanged(nameof(MaxQuantity));
                }
            }
        }

        public bool IsSell => !IsBuy;

        public List<string> ListPriceType { get; } = new List<string>
        {
            TradingConstants.LOOrder, TradingConstants.AtoOrder, TradingConstants.AtcOrder,
            TradingConstants.MtlOrder, TradingConstants.MokOrder, TradingConstants.MakOrder
        };

        /// <summary>
        /// Only an LO order carries a price the user types; the others are sent at the ceiling
        /// (buy) or floor (sell) price.
        /// </summary>
        public string PriceType
        {
            get => _priceType;
            set
            {
                if (SetProperty(ref _priceType, value))
                {
                    RaisePropertyChanged(nameof(IsLOOrder));
                    if (!IsLOOrder)
                    {
                        Price = value;
                    }
                    else if (Price == null || ListPriceType.Contains(Price))
                    {
                        Price = "";
                    }
                }
            }
        }

        public bool IsLOOrder => PriceType == TradingConstants.LOOrder;

        public string Price
        {
            get => _price;
            set => SetProperty(ref _price, value);
        }

        public string Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public string MaxQuantity => IsBuy ? _maxBuyQuantity : _maxSellQuantity;

        public List<string> ListRecentlyQuantity
        {
            get => _listRecentlyQuantity;
            set => SetProperty(ref _listRecentlyQuantity, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsTypePasswordOneTime
        {
            get => _isTypePasswordOneTime;
            set
            {
                if (SetProperty(ref _isTypePasswordOneTime, value))
                {
                    RaisePropertyChanged(nameof(IsVisiblePassword));
                }
            }
        }

        public bool IsVisiblePassword => !IsTypePasswordOneTime;

        /// <summary>
        /// The outcome of the last order sent: success, or the gateway's error text.
        /// </summary>
        public string ResultMessage
        {
            get => _resultMessage;
            set => SetProperty(ref _resultMessage, value);
        }

        /// <summary>
        /// 0 the normal order, 1 the conditional order form, 2 the order templates.
        /// </summary>
        public int SelectedOrderKind
        {
            get => _selectedOrderKind;
            set
            {
                if (SetProperty(ref _selectedOrderKind, value))
                {
                    RaisePropertyChanged(nameof(IsShowNormalOrder));
                    RaisePropertyChanged(nameof(IsShowConditionOrder));
                    RaisePropertyChanged(nameof(IsShowTemplateOrder));
                }
            }
        }

        public bool IsShowNormalOrder => SelectedOrderKind == 0;
        public bool IsShowConditionOrder => SelectedOrderKind == 1;
        public bool IsShowTemplateOrder => SelectedOrderKind == 2;

        public ConditionOrderViewModel ConditionOrderVM
        {
            get => _conditionOrderVM;
            set => SetProperty(ref _conditionOrderVM, value);
        }

        public TemplateOrderViewViewModel TemplateOrderVM
        {
            get => _templateOrderVM;
            set => SetProperty(ref _templateOrderVM, value);
        }

        public ShortCutViewModel ShortCutVM { get; }

        public ICommand SelectShowListStockLayoutCommand { get; }
        public ICommand SelectItemStockCommand { get; }
        public ICommand ShowMenuLayoutCommand { get; }
        public DelegateCommand<string> MenuOrdersCommand { get; }
        public ICommand MoneyBarVisibilityChangeCommand { get; }
        public ICommand SelectSideCommand { get; }
        public ICommand BuyCommand { get; }
        public ICommand SellCommand { get; }
        public ICommand SelectOrderKindCommand { get; }
        public ICommand IncreasePriceCommand { get; }
        public ICommand DecreasePriceCommand { get; }
        public ICommand IncreaseQuantityCommand { get; }
        public ICommand DecreaseQuantityCommand { get; }
        public ICommand PullCeilPriceCommand { get; }
        public ICommand PullRefPriceCommand { get; }
        public ICommand PullFloorPriceCommand { get; }
        public ICommand MaxQuantityCommand { get; }
        public ICommand SelectItemRecentQuantityCommand { get; }
        public ICommand PlaceOrderCommand { get; }
        #endregion

        #region Constructor
        public PlaceOrderPageViewModel(
            INavigationService navigationService,
            IAccountService accountService,
            IOrderService orderService,
            IReportService reportService,
            IDatabaseService databaseService,
            IPropertyService propertyService,
            IPageDialogService pageDialogService,
            IStockDataService stockDataService) : base(navigationService)
        {
            _accountService = accountService;
            _orderService = orderService;
            _reportService = reportService;
            _databaseService = databaseService;
            _propertyService = propertyService;
            _pageDialogService = pageDialogService;
            _stockDataService = stockDataService;

            StockObject = new StockPriceWatchlist();
            ListStock = new List<ChartObjDto>();
            MoneyBarVM = new MoneyBarViewModel(true, navigationService);
            ConditionOrderVM = new ConditionOrderViewModel(this, orderService, pageDialogService);
            TemplateOrderVM = ((App)Application.Current).Container.Resolve<TemplateOrderViewViewModel>((typeof(INavigationService), navigationService));
            ShortCutVM = new ShortCutViewModel(navigationService, reportService, pageDialogService);
            ListRecentlyQuantity = LoadRecentlyQuantity();

            SelectShowListStockLayoutCommand = new DelegateCommand(() => IsShowListStock = !IsShowListStock);
            SelectItemStockCommand = new DelegateCommand<string>(SelectItemStock);
            ShowMenuLayoutCommand = new DelegateCommand(() => IsShowMenuLayout = !IsShowMenuLayout);
            MenuOrdersCommand = new DelegateCommand<string>(MenuOrders);
            MoneyBarVisibilityChangeCommand = new DelegateCommand(MoneyBarVisibilityChange);
            SelectSideCommand = new DelegateCommand<string>(side => IsBuy = side == "B");
            BuyCommand = new DelegateCommand<string>(level => SelectDepthLevel(level, true));
            SellCommand = new DelegateCommand<string>(level => SelectDepthLevel(level, false));
            SelectOrderKindCommand = new DelegateCommand<string>(SelectOrderKind);
            IncreasePriceCommand = new DelegateCommand(() => StepPrice(TradingConstants.UnitPriceStep));
            DecreasePriceCommand = new DelegateCommand(() => StepPrice(-TradingConstants.UnitPriceStep));
            IncreaseQuantityCommand = new DelegateCommand(() => StepQuantity(TradingConstants.QuantityStep));
            DecreaseQuantityCommand = new DelegateCommand(() => StepQuantity(-TradingConstants.QuantityStep));
            PullCeilPriceCommand = new DelegateCommand(() => PullPrice(StockInfo?.CeilPrice));
            PullRefPriceCommand = new DelegateCommand(() => PullPrice(StockInfo?.RefPrice));
            PullFloorPriceCommand = new DelegateCommand(() => PullPrice(StockInfo?.FloorPrice));
            MaxQuantityCommand = new DelegateCommand(() => Quantity = MaxQuantity);
            SelectItemRecentQuantityCommand = new DelegateCommand<string>(quantity => Quantity = quantity);
            PlaceOrderCommand = new DelegateCommand(async () => await PlaceOrder());
        }
        #endregion

        #region Override
        /// <summary>
        /// Reached by navigation ("PlaceOrderPage" pushed from the stock detail or a position) and by
        /// the RequestChangeTabPlaceOrder message, which MainContentPage hands on to this method:
        /// STOCKCODE, PRICE and BUYSELL ("BUY"/"SELL") preset the order.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters == null)
            {
                return;
            }

            if (parameters.ContainsKey(ParameterConstant.CheckListTemplateOrder))
            {
                await TemplateOrderVM.GetListOrderTemplate(true);
            }

            if (parameters.ContainsKey("BUYSELL"))
            {
                IsBuy = parameters.GetValue<string>("BUYSELL") == "BUY";
            }

            if (parameters.ContainsKey("PRICE"))
            {
                PriceType = TradingConstants.LOOrder;
                Price = parameters.GetValue<string>("PRICE");
            }

            if (parameters.ContainsKey("STOCKCODE"))
            {
                var stockCode = parameters.GetValue<string>("STOCKCODE");
                if (!string.IsNullOrEmpty(stockCode))
                {
                    SelectedOrderKind = 0;
                    await ChangeStock(stockCode);
                }
            }
        }

        public override void Destroy()
        {
            MoneyBarVM?.StopTimer();
            base.Destroy();
        }
        #endregion

        #region Private Methods
        private async void IsActiveChanges()
        {
            if (IsActive)
            {
                if (!_isLoaded)
                {
                    _isLoaded = true;
                    await LoadListStock();
                    if (string.IsNullOrEmpty(StockCode) && ListStock.Any())
                    {
                        await ChangeStock(ListStock.First().StockCode);
                    }
                }
                await GetAccountInfo();
                await ShortCutVM.RefreshDataShortCut();
                await ShortCutVM.RefreshDataPosition();
                if (_moneyBarVisible)
                {
                    MoneyBarVM?.StartTimer();
                }
            }
            else
            {
                MoneyBarVM?.StopTimer();
                ShortCutVM.StopRefresh();
                ShortCutVM.StopDataPosition();
                IsShowListStock = false;
                IsShowMenuLayout = false;
            }
        }

        private async Task LoadListStock()
        {
            try
            {
                var list = await _databaseService.GetStockSymbolAsync(false);
                if (list != null)
                {
                    ListStock = new List<ChartObjDto>(list.Where(x => !string.IsNullOrEmpty(x.StockCode)));
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        private async void SelectItemStock(string stockCode)
        {
            IsShowListStock = false;
            if (string.IsNullOrEmpty(stockCode) || stockCode == StockCode)
            {
                return;
            }
            Price = IsLOOrder ? "" : PriceType;
            await ChangeStock(stockCode);
        }

        private async Task ChangeStock(string stockCode)
        {
            StockCode = stockCode;
            ConditionOrderVM.ResetPage();

            try
            {
                // The service fills the object and keeps pushing prices into it.
                var newStockObject = new StockPriceWatchlist();
                _stockDataService.InstanceStockData(ref newStockObject, stockCode);
                StockObject = newStockObject;
                StockInfo = await _databaseService.GetItemStockInfoAsync(stockCode, false);
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            await GetOrderPosition();
        }

        /// <summary>
        /// The most this account can buy and sell of the contract (report order_position).
        /// </summary>
        public async Task GetOrderPosition()
        {
            if (string.IsNullOrEmpty(StockCode))
            {
                return;
            }
            try
            {
                var positions = await _reportService.GetOrderPosition(StockCode);
                var position = positions?.FirstOrDefault(x => x.Symbol == StockCode) ?? positions?.FirstOrDefault();
                _maxBuyQuantity = position?.MaxBuyQty ?? "0";
                _maxSellQuantity = position?.MaxSellQty ?? "0";
                RaisePropertyChanged(nameof(MaxQuantity));
                ConditionOrderVM?.RefreshMaxQuantity();
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        public string GetMaxQuantity(bool isBuy) => isBuy ? _maxBuyQuantity : _maxSellQuantity;

        /// <summary>
        /// One-time trading password mode: after the first order of the session the password is
        /// not asked again.
        /// </summary>
        public async Task GetAccountInfo()
        {
            try
            {
                var accountInfo = await _accountService.CheckAccountInfo(_propertyService.GetValueAsync<string>(ParameterConstant.SessionToken));
                if (accountInfo != null)
                {
                    IsTypePasswordOneTime = accountInfo.TradingPass1By1 == 0 && accountInfo.CheckPass2 == 1;
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
                IsTypePasswordOneTime = false;
            }
        }

        private async void MenuOrders(string key)
        {
            IsShowMenuLayout = false;
            switch (key)
            {
                case "1":
                    await NavigationService.NavigateAsync("TodayOrdersPage");
                    break;
                case "2":
                    await NavigationService.NavigateAsync("OrderHistoryPage");
                    break;
                case "3":
                    await NavigationService.NavigateAsync("AccountManagementPage");
                    break;
            }
        }

        private void MoneyBarVisibilityChange()
        {
            IsExpander = !IsExpander;
            if (_moneyBarVisible)
            {
                MoneyBarVM?.StopTimer();
            }
            else
            {
                MoneyBarVM?.StartTimer();
            }
            _moneyBarVisible = !_moneyBarVisible;
        }

        /// <summary>
        /// A tapped bid level ("BuyCommand") sells at that price; a tapped ask level buys at it.
        /// </summary>
        private void SelectDepthLevel(string level, bool isBidLevel)
        {
            if (StockObject == null)
            {
                return;
            }
            string price;
            switch (level)
            {
                case "2":
                    price = isBidLevel ? StockObject.BuyPrice2ValueStr : StockObject.SellPrice2ValueStr;
                    break;
                case "3":
                    price = isBidLevel ? StockObject.BuyPrice3ValueStr : StockObject.SellPrice3ValueStr;
                    break;
                default:
                    price = isBidLevel ? StockObject.BuyPrice1ValueStr : StockObject.SellPrice1ValueStr;
                    break;
            }
            IsBuy = !isBidLevel;
            PriceType = TradingConstants.LOOrder;
            Price = (price ?? "").Replace(",", "");
        }

        private async void SelectOrderKind(string kind)
        {
            SelectedOrderKind = int.TryParse(kind, out var value) ? value : 0;
            if (IsShowTemplateOrder)
            {
                await TemplateOrderVM.GetListOrderTemplate(false);
            }
        }

        private void StepPrice(double step)
        {
            if (!IsLOOrder)
            {
                return;
            }
            var price = string.IsNullOrEmpty(Price) ? StockInfo?.RefPrice ?? 0 : NumberHelpers.ConvertToDouble(Price);
            price = Math.Round(price + step, 1);
            if (price < 0)
            {
                return;
            }
            Price = price.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
        }

        private void StepQuantity(int step)
        {
            var quantity = string.IsNullOrEmpty(Quantity) ? 0 : (int)NumberHelpers.ConvertToDouble(Quantity);
            quantity += step;
            Quantity = quantity < 1 ? "1" : quantity.ToString();
        }

        private void PullPrice(double? price)
        {
            if (price == null)
            {
                return;
            }
            PriceType = TradingConstants.LOOrder;
            Price = price.Value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The trading password is checked by the gateway unless the one-time mode skips it; a
        /// wrong one clears the entry and asks for it again.
        /// </summary>
        public async Task<bool> CheckTradingPassword(string password, string focusMessage)
        {
            if (IsTypePasswordOneTime)
            {
                return true;
            }
            if (string.IsNullOrEmpty(password))
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1190, "OK");
                MessagingCenter.Send((App)Application.Current, focusMessage);
                return false;
            }
            var checkPassword = await _accountService.ValidateTradingPassword(_propertyService.GetValueAsync<string>(ParameterConstant.ClientCode), password);
            if (checkPassword != null && checkPassword.CheckTradingPassword == 1)
            {
                return true;
            }
            await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1188, "OK");
            MessagingCenter.Send((App)Application.Current, focusMessage);
            return false;
        }

        /// <summary>
        /// The gateway's answer to an order: 0 is success, which also switches the account to the
        /// one-time password mode when it allows it; anything else is an error id.
        /// </summary>
        public async Task ShowOrderResult(long responseCode)
        {
            if (responseCode == 0)
            {
                ResultMessage = AppResources._1180;
                var account = await _accountService.UpdateTradingPassOne(_propertyService.GetValueAsync<string>(ParameterConstant.SessionToken));
                if (account != null && account.TradingPass1By1 == 0 && account.CheckPass2 == 1)
                {
                    IsTypePasswordOneTime = true;
                }
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1180, "OK");
                await GetOrderPosition();
            }
            else
            {
                ResultMessage = await ErrorCodeHelper.GetErrorMessage(responseCode);
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, ResultMessage, "OK");
            }
        }

        private async Task PlaceOrder()
        {
            if (_isProcessing)
            {
                return;
            }
            _isProcessing = true;
            try
            {
                if (string.IsNullOrEmpty(StockCode))
                {
                    return;
                }
                var quantity = NumberHelpers.ConvertToDouble(Quantity);
                if (string.IsNullOrEmpty(Quantity) || quantity <= 0)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1252, "OK");
                    MessagingCenter.Send((App)Application.Current, ParameterConstant.OrderpageRequestFocusQuantity);
                    return;
                }
                if (quantity > TradingConstants.OrderLimit)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1240, "OK");
                    return;
                }

                var stockInfo = StockInfo ?? await _databaseService.GetItemStockInfoAsync(StockCode, false);
                double price;
                if (IsLOOrder)
                {
                    if (string.IsNullOrEmpty(Price))
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1253, "OK");
                        return;
                    }
                    price = NumberHelpers.ConvertToDouble(Price);
                    if (stockInfo != null && (price > stockInfo.CeilPrice || price < stockInfo.FloorPrice))
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1321, "OK");
                        return;
                    }
                }
                else
                {
                    // Market-type orders are sent with the band's edge on the order's side.
                    price = stockInfo == null ? 0 : IsBuy ? stockInfo.CeilPrice : stockInfo.FloorPrice;
                }

                if (!await CheckTradingPassword(Password, ParameterConstant.OrderpageRequestFocusPassword))
                {
                    Password = "";
                    return;
                }

                var responseCode = await _orderService.PlaceOrder(IsBuy ? "BUY" : "SELL",
                    _propertyService.GetValueAsync<string>(ParameterConstant.ClientCode),
                    StockCode,
                    ((long)quantity).ToString(),
                    price,
                    PriceType);
                Password = "";
                if (responseCode == 0)
                {
                    SaveRecentlyQuantity(((long)quantity).ToString());
                }
                await ShowOrderResult(responseCode);
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                _isProcessing = false;
            }
        }

        /// <summary>
        /// The last five quantities ordered, newest first, kept as one comma-separated property.
        /// </summary>
        private List<string> LoadRecentlyQuantity()
        {
            var text = _propertyService.Exists(TradingConstants.RecentlyQuantityString)
                ? _propertyService.GetValueAsync<string>(TradingConstants.RecentlyQuantityString)
                : "";
            return new List<string>((text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private void SaveRecentlyQuantity(string quantity)
        {
            var list = LoadRecentlyQuantity();
            list.Remove(quantity);
            list.Insert(0, quantity);
            list = list.Take(5).ToList();
            _propertyService.SetValue(TradingConstants.RecentlyQuantityString, string.Join(",", list));
            ListRecentlyQuantity = list;
        }
        #endregion
    }
}

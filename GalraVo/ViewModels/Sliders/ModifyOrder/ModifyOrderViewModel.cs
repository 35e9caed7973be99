/*
 * Backs a slider that edits a pending order's quantity and, for "LO" orders, its price, then
 * submits the change. SetOrder must run first: it loads the order, takes a quantity cap from the
 * asset position and a per-order cap plus price bounds from the stock info, and keeps them in
 * private fields. The step commands, the unfocus checks and the validators all read those fields.
 * ModifyOrder validates, sends the change and stores the outcome in result, which blocks any
 * further submission until ResetOrder clears it.
 */
namespace GalraVo.ViewModels.Sliders.ModifyOrder
{
    using GalraVo.Configurations;
    using GalraVo.Helpers;
    using GalraVo.Resources;
    using GalraVo.Services.Database;
    using GalraVo.Services.Report;
    using Microsoft.AppCenter.Crashes;
    using Prism.Commands;
    using Prism.Ioc;
    using Prism.Services;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    using GalraVo.Models.Dto;
    using GalraVo.Services.Order;
    using GalraVo.Models.Dto.Sliders.Pending;
    using Microsoft.AppCenter.Analytics;
    using Prism.Mvvm;

    /// <summary>
    /// Every bindable property goes through SetProperty, so change events fire only when a value
    /// actually differs.
    /// </summary>
    public class ModifyOrderViewModel : BindableBase
    {
        #region Private Values

        private bool _isShowSuccess;

        private bool _isShowFaild;

        private bool visibleLoadView;

        private bool _isShowNegative;

        private bool _isShowPlus;

        private bool _isUnEnablePrice;

        private bool _isUnEnableQuantity;

        /// <summary>
        /// Kept as text so that partial input such as "12." can sit in the entry without being
        /// parsed.
        /// </summary>
        private string _newQuantity;

        private string _newPrice;

        /// <summary>
        /// The order's quantity when it was loaded; Range measures the edit against this value.
        /// </summary>
        private string _initQuantity;

        /// <summary>
        /// Price step from StockInfo.PriceUnit, used by the price step commands and by the tick
        /// check in ValidatePrice; 0 disables that check.
        /// </summary>
        private double _unitPrice;

        /// <summary>
        /// Per-order quantity cap taken from StockInfo.Limit.
        /// </summary>
        private double _limitQuantityOrder;

        /// <summary>
        /// Position-based quantity cap computed in SetOrder for the order's buy or sell side.
        /// </summary>
        private double _limitQuantity;

        /// <summary>
        /// Numeric bounds used by ValidatePrice; the step commands and UnFocus compare against
        /// StockInfo directly.
        /// </summary>
        private double _ceilPrice;

        private double _floorPrice;

        private double _refPrice;

        private long _range;

        private DetailPendingOrderExtend order;

        private StockInfoDto stockInfo;

        ///<summary>
        /// Instance Repository
        ///</summary>
        private IReportService _reportService;

        private IDatabaseService _databaseService;
        private IPageDialogService _pageDialogService;
        private IOrderService _orderService;
        private string ceilPrice;
        private string refPrice;
        private string floorPrice;
        private bool isBuy;
        private bool isSell;

        #endregion Private Values

        #region Property

        public bool IsBuy
        {
            get => isBuy;
            set => SetProperty(ref isBuy, value);
        }

        public bool IsSell
        {
            get => isSell;
            set => SetProperty(ref isSell, value);
        }

        public bool IsShowPlus
        {
            get => _isShowPlus;
            set => SetProperty(ref _isShowPlus, value);
        }

        public bool IsShowNegative
        {
            get => _isShowNegative;
            set => SetProperty(ref _isShowNegative, value);
        }

        public bool IsUnEnableQuantity
        {
            get => _isUnEnableQuantity;
            set => SetProperty(ref _isUnEnableQuantity, value);
        }

        public bool IsUnEnablePrice
        {
            get => _isUnEnablePrice;
            set => SetProperty(ref _isUnEnablePrice, value);
        }

        public bool IsShowSuccess
        {
            get => _isShowSuccess;
            set => SetProperty(ref _isShowSuccess, value);
        }

        public bool IsShowFaild
        {
            get => _isShowFaild;
            set => SetProperty(ref _isShowFaild, value);
        }

        public StockInfoDto StockInfo
        {
            get => stockInfo;
            set => SetProperty(ref stockInfo, value);
        }

        /// <summary>
        /// Recomputed on every read, with no field of its own to set. Reading it also updates the
        /// plus and minus indicators. For example, an initial quantity of 100 and a new quantity of
        /// "130.7" give 30.7, which truncates to 30 and shows the plus sign.
        /// </summary>
        public string Range
        {
            get
            {
                _range = (long)(NumberHelpers.ConvertToDouble(NewQuantity) - NumberHelpers.ConvertToDouble(_initQuantity));
                IsShowPlus = _range > 0;
                IsShowNegative = _range < 0;
                return _range.ToString();
            }
        }

        public string NewQuantity
        {
            get => _newQuantity;
            // Ending in a decimal point raises a notification while the field still holds the old
            // text, before SetProperty stores the new value. Range is notified only when the
            // stored text really changes.
            set
            {
                if (value.EndsWith("."))
                {
                    RaisePropertyChanged(nameof(NewQuantity));
                }
                if (SetProperty(ref _newQuantity, value, nameof(NewQuantity)))
                    RaisePropertyChanged(nameof(Range));
            }
        }

        public string NewPrice
        {
            get => _newPrice;
            set
            {
                if (value.EndsWith("."))
                {
                    RaisePropertyChanged(nameof(NewPrice));
                }
                SetProperty(ref _newPrice, (value ?? "").ToString(AppSettings.EnglishCultureInfo));
            }
        }

        public string CeilPrice
        {
            get => ceilPrice;
            set => SetProperty(ref ceilPrice, value);
        }

        public string RefPrice
        {
            get => refPrice;
            set => SetProperty(ref refPrice, value);
        }

        public string FloorPrice
        {
            get => floorPrice;
            set => SetProperty(ref floorPrice, value);
        }

        public DetailPendingOrderExtend Order
        {
            get => order;
            set => SetProperty(ref order, value);
        }

        public bool VisibleLoadView
        {
            get => visibleLoadView;
            set => SetProperty(ref visibleLoadView, value);
        }

        public ICommand UnFocusCommand { get; set; }

        public ICommand PullCeilPriceCommand { get; set; }

        public ICommand PullRefPriceCommand { get; set; }

        public ICommand PullFloorPriceCommand { get; set; }

        public ICommand FocusCommand { get; set; }

        public ICommand InCreaseQuantityCommand { get; set; }

        public ICommand DecreaseQuantityCommand { get; set; }

        public ICommand DecreasePriceCommand { get; set; }

        public ICommand InCreasePriceCommand { get; set; }

        #endregion Property

        #region Lifi

        /// <summary>
        /// Wires the commands and resolves the services. The price entry starts locked until
        /// SetOrder checks the price type. UnFocus receives a key that tells it which entry lost
        /// focus.
        /// </summary>
        public ModifyOrderViewModel()
        {
            InCreaseQuantityCommand = new DelegateCommand(InCreaseQuantity);
            DecreaseQuantityCommand = new DelegateCommand(DeCreaseQuantity);
            InCreasePriceCommand = new DelegateCommand(InCreasePrice);
            DecreasePriceCommand = new DelegateCommand(DecreasePrice);
            FocusCommand = new DelegateCommand(Focus);
            PullCeilPriceCommand = new DelegateCommand(PullCeilPrice);
            PullRefPriceCommand = new DelegateCommand(PullRefPrice);
            PullFloorPriceCommand = new DelegateCommand(PullFloorPrice);
            UnFocusCommand = new DelegateCommand<string>(UnFocus);
            InstanceService();
            IsUnEnablePrice = true;
        }

        /// <summary>
        /// An empty price is filled with the reference price rather than stepped. Otherwise the
        /// price rises by one _unitPrice. A sum above the ceiling is refused unless it prints the
        /// same as the ceiling, so overshoot caused only by floating-point error is still accepted.
        /// </summary>
        private void InCreasePrice()
        {
            if (Order != null && StockInfo != null)
            {
                if (string.IsNullOrWhiteSpace(NewPrice))
                {
                    NewPrice = RefPrice.ToString();
                    return;
                }

                var pricePlus = NumberHelpers.ConvertToDouble(NewPrice) + _unitPrice;
                if (pricePlus > StockInfo.CeilPrice)
                    if (pricePlus.ToString() != StockInfo.CeilPrice.ToString())
                        return;
                NewPrice = pricePlus.ToString(AppSettings.EnglishCultureInfo);
            }
        }

        /// <summary>
        /// Mirrors InCreasePrice against the floor. An empty price is filled with the reference
        /// price, and a result below the floor is refused unless its text equals the floor's text.
        /// </summary>
        private void DecreasePrice()
        {
            if (Order != null && StockInfo != null)
            {
                if (string.IsNullOrWhiteSpace(NewPrice))
                {
                    NewPrice = RefPrice.ToString();
                    return;
                }

                var priceMinus = NumberHelpers.ConvertToDouble(NewPrice) - _unitPrice;
                if (priceMinus < StockInfo.FloorPrice)
                    if (priceMinus.ToString() != StockInfo.FloorPrice.ToString())
                        return;
                NewPrice = priceMinus.ToString(AppSettings.EnglishCultureInfo);
            }
        }

        /// <summary>
        /// Needs only Order, not StockInfo. Empty input becomes "0". Text such as "5.7" is
        /// truncated to 5 and then lowered to 4, and "0" stays put because -1 is refused.
        /// </summary>
        private void DeCreaseQuantity()
        {
            if (Order != null)
            {
                if (string.IsNullOrWhiteSpace(NewQuantity))
                {
                    NewQuantity = "0";
                    return;
                }

                var quantityMinus = (long)NumberHelpers.ConvertToDouble(NewQuantity) - 1;
                if (quantityMinus < 0)
                    return;
                NewQuantity = quantityMinus.ToString();
            }
        }

        /// <summary>
        /// Empty input becomes "1" without checking either cap. A step past either cap is refused;
        /// for example, with a position cap of 8, "8" does not move to 9.
        /// </summary>
        private void InCreaseQuantity()
        {
            if (Order != null && StockInfo != null)
            {
                if (string.IsNullOrWhiteSpace(NewQuantity))
                {
                    NewQuantity = "1";
                    return;
                }

                // As in the decrement path, the quantity is truncated to a whole number first.
                var quantityPlus = (long)NumberHelpers.ConvertToDouble(NewQuantity) + 1;

                if (quantityPlus > _limitQuantity || quantityPlus > _limitQuantityOrder)
                    return;
                NewQuantity = quantityPlus.ToString();
            }
        }

        /// <summary>
        /// The steps run in order: the order and its side, then the position cap, then the stock
        /// bounds, then the price lock, and the quantities last. Any exception is tracked and
        /// leaves whatever was already loaded in place.
        /// </summary>
        public async Task SetOrder(DetailPendingOrderExtend pendingOrder)
        {
            try
            {
                Order = pendingOrder;

                IsBuy = Order.IsBuy;
                IsSell = !Order.IsBuy;

                var position = await _reportService.GetAssetPositionAsync();

                // When the position, its list or the order's row is missing, _limitQuantity keeps
                // its previous value, which is 0 after a reset. Every increase is then refused.
                if (position != null)
                    if (position.ListSymbols != null)
                    {
                        // Picks the first position row whose symbol matches the order's symbol.
                        var currentPosition = position.ListSymbols.ToList().Where(e => e.Symbol.Equals(order.Symbol)).FirstOrDefault();
                        // The allowed quantity is the free capacity on the order's side plus the
                        // quantity already held by this order, because the order's own quantity is
                        // released when it is modified. For example, a MaxBuyQty of 5 and an order
                        // of 3 gives a limit of 8.
                        if (currentPosition != null)
                            _limitQuantity = Order.IsBuy ? NumberHelpers.ConvertToDouble(currentPosition.MaxBuyQty) + NumberHelpers.ConvertToDouble(Order.Quantity) : NumberHelpers.ConvertToDouble(currentPosition.MaxSellQty) + NumberHelpers.ConvertToDouble(Order.Quantity);
                    }
                // If no stock info is found, the unit price, the caps and the bounds keep their
                // previous values.
                StockInfo = await _databaseService.GetItemStockInfoAsync(pendingOrder.Symbol, false);

                if (StockInfo != null)
                {
                    _unitPrice = StockInfo.PriceUnit;
                    _limitQuantityOrder = StockInfo.Limit;
                    _ceilPrice = StockInfo.CeilPrice;
                    _floorPrice = StockInfo.FloorPrice;
                    CeilPrice = StockInfo.CeilPrice.ToString(AppSettings.EnglishCultureInfo);
                    FloorPrice = StockInfo.FloorPrice.ToString(AppSettings.EnglishCultureInfo);
                    RefPrice = StockInfo.RefPrice.ToString(AppSettings.EnglishCultureInfo);
                }

                // Only the "LO" price type unlocks price editing. Other types stay locked, and
                // ModifyOrder sends the ceiling price for them.
                IsUnEnablePrice = true;
                if (Order.PriceType.ToString() == "LO")
                    IsUnEnablePrice = false;

                // _initQuantity is set before NewQuantity, so the Range notification raised by
                // NewQuantity measures against this order and starts at 0.
                _initQuantity = Order.Quantity;
                NewQuantity = Order.Quantity;
                NewPrice = Order.Price;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Clearing result here is what lets ModifyOrder run again. _initQuantity is zeroed before
        /// NewQuantity so that Range reads 0. The later IsUnEnablePrice assignment wins, leaving
        /// the price unlocked until the next SetOrder.
        /// </summary>
        public void ResetOrder()
        {
            Order = null;
            StockInfo = null;
            _unitPrice = 0;
            _limitQuantity = 0;
            _ceilPrice = 0;
            _floorPrice = 0;
            _refPrice = 0;
            IsUnEnablePrice = true;
            _initQuantity = "0";
            NewQuantity = "0";
            _limitQuantityOrder = 0;
            _limitQuantity = 0;
            NewPrice = "0";
            IsShowFaild = false;
            IsShowSuccess = false;
            IsUnEnableQuantity = false;
            IsUnEnablePrice = false;
            IsBuy = false;
            IsSell = false;
            result = "";
        }

        /// <summary>
        /// Resolves services from the running App's container, so Application.Current must be the
        /// App instance.
        /// </summary>
        public void InstanceService()
        {
            var app = (App)Application.Current;
            _databaseService = app.Container.Resolve<IDatabaseService>();
            _pageDialogService = app.Container.Resolve<IPageDialogService>();
            _orderService = app.Container.Resolve<IOrderService>();
            _reportService = app.Container.Resolve<IReportService>();
        }

        /// <summary>
        /// The checks run in order: empty, unparsable, above the ceiling, below the floor,
        /// off-tick. Each failure shows an alert; an empty price stays empty, and every other
        /// failure restores the order's original price.
        /// </summary>
        private async Task<bool> ValidatePrice()
        {
            if (string.IsNullOrWhiteSpace(NewPrice))
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1253, "OK");
                NewPrice = "";
                return false;
            }

            // Parsing uses the current culture, while the value checked below is converted after
            // replacing commas with dots.
            var isPrice = double.TryParse(NewPrice, out var price);

            if (!isPrice)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1225, "OK");
                NewPrice = Order.Price;
                return false;
            }
            var priceValue = NumberHelpers.ConvertToDouble(NewPrice.Replace(",", "."));

            if (priceValue > _ceilPrice)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1218, "OK");
                NewPrice = Order.Price;
                return false;
            }
            if (priceValue < _floorPrice)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1219, "OK");
                NewPrice = Order.Price;
                return false;
            }

            // Both values are scaled by ten before the modulo. With a unit of 0.5, the price 10.5
            // gives 105 % 5 = 0 and passes, while 10.3 gives 103 % 5 = 3 and fails. A price or
            // unit of zero skips this check.
            if (priceValue != 0 && _unitPrice != 0 && (priceValue * 10) % (_unitPrice * 10) != 0)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, String.Format(AppResources._1221, _unitPrice), "OK");
                NewPrice = Order.Price;
                return false;
            }

            return true;
        }

        /// <summary>
        /// "0" and empty input are rejected first. long.TryParse then rejects decimals such as
        /// "1.5". Negative values, then the position cap, then the per-order cap follow, and each
        /// failure restores the original quantity.
        /// </summary>
        private async Task<bool> ValidateQuantity()
        {
            if (string.IsNullOrWhiteSpace(NewQuantity) || NewQuantity == "0")
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1252, "OK");
                NewQuantity = "";
                return false;
            }

            var isQuantity = long.TryParse(NewQuantity, out var quantity);

            if (isQuantity)
            {
                if (quantity < 0)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1223, "OK");
                    NewQuantity = Order.Quantity;
                    return false;
                }

                if (quantity > _limitQuantity)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1222, "OK");
                    NewQuantity = Order.Quantity;
                    return false;
                }

                if (quantity > _limitQuantityOrder)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1240, "OK");
                    NewQuantity = Order.Quantity;
                    return false;
                }

                return true;
            }

            await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1224, "OK");
            NewQuantity = Order.Quantity;
            return false;
        }

        /// <summary>
        /// Key "0" is the quantity entry and "1" the price entry. An out-of-range value clears the
        /// field after an alert. The early returns skip the UnFocus message sent at the end.
        /// </summary>
        private async void UnFocus(string key)
        {
            switch (key)
            {
                case "0":
                    if (string.IsNullOrEmpty(NewQuantity))
                        return;
                    var quantity = NumberHelpers.ConvertToDouble(NewQuantity);
                    // Checked against the global order limit before the position cap, so a value
                    // above both shows the order-limit message.
                    if (quantity > AppConstants.TradingConstants.OrderLimit)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1240, "OK");
                        NewQuantity = "";
                        return;
                    }
                    if (quantity > _limitQuantity)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1222, "OK");
                        NewQuantity = "";
                    }
                    break;

                case "1":
                    if (string.IsNullOrWhiteSpace(NewPrice))
                        return;
                    var price = NumberHelpers.ConvertToDouble(NewPrice);
                    // Unlike the step commands, this comparison has no text-equality exception for
                    // values just outside the bounds.
                    if (price > StockInfo.CeilPrice || price < StockInfo.FloorPrice)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1321, "OK");
                        NewPrice = "";
                    }
                    break;
            }

            MessagingCenter.Send((App)Application.Current, AppConstants.StatusEntryFocus.UnFocus);
        }

        /// <summary>
        /// Broadcasts through MessagingCenter so the view can react to an entry gaining focus.
        /// </summary>
        private void Focus()
        {
            MessagingCenter.Send((App)Application.Current, AppConstants.StatusEntryFocus.Focus);
        }

        /// <summary>
        /// Does nothing while price editing is locked; otherwise copies the formatted ceiling text
        /// into the price.
        /// </summary>
        private void PullCeilPrice()
        {
            if (IsUnEnablePrice)
                return;
            NewPrice = CeilPrice;
        }

        private void PullRefPrice()
        {
            if (IsUnEnablePrice)
                return;
            NewPrice = RefPrice;
        }

        private void PullFloorPrice()
        {
            if (IsUnEnablePrice)
                return;
            NewPrice = FloorPrice;
        }

        #endregion Lifi

        #region Function

        /// <summary>
        /// Empty until a submission returns. It then holds "0" on success or the error message on
        /// failure, and either value makes ModifyOrder return at once.
        /// </summary>
        private string result = "";

        /// <summary>
        /// VisibleLoadView doubles as an in-flight flag, so a second tap during a request is
        /// ignored.
        /// </summary>
        public async Task ModifyOrder()
        {
            if (!string.IsNullOrEmpty(result))
                return;

            if (VisibleLoadView)
                return;
            VisibleLoadView = true;
            // The comparison is numeric, so "10" and "10.0" count as unchanged and show the
            // no-change alert.
            if (NumberHelpers.ConvertToDouble(NewPrice) == NumberHelpers.ConvertToDouble(Order.Price) && NumberHelpers.ConvertToDouble(NewQuantity) == NumberHelpers.ConvertToDouble(Order.Quantity))
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1251, "OK");
                VisibleLoadView = false;
                return;
            }

            // Quantity is always validated. Price is validated only when its entry is unlocked,
            // and each failure asks the view to focus the failing field.
            if (!await ValidateQuantity())
            {
                VisibleLoadView = false;
                MessagingCenter.Send((App)Application.Current, AppConstants.StatusEntryFocus.FocusQuantity);
                return;
            }
            if (!IsUnEnablePrice && !await ValidatePrice())
            {
                VisibleLoadView = false;
                MessagingCenter.Send((App)Application.Current, AppConstants.StatusEntryFocus.FocusPrice);
                return;
            }
            // Both entries stay locked after the request, whatever its result; only ResetOrder or
            // SetOrder changes the locks again.
            IsUnEnableQuantity = true;
            IsUnEnablePrice = true;
            // Sends both the original and the new quantity. For non-"LO" orders the ceiling price
            // is sent in place of NewPrice.
            var newResult = await _orderService.ModifyOrder(Order.TranID,
                Device.RuntimePlatform == "Android" ? AppConstants.TradingConstants.TradingSource_Android : AppConstants.TradingConstants.TradingSource_iOS, Order.Symbol, Order.Quantity, NewQuantity,
                    !Order.PriceType.Equals("LO") ? CeilPrice : NewPrice, Order.PriceType);
            result = newResult;
            // Any code other than "0" is parsed as a number and turned into a message for the
            // alert; success instead broadcasts a refresh request from this view model.
            if (result != "0")
            {
                IsShowFaild = true;
                result = await ErrorCodeHelper.GetErrorMessage(long.Parse(result));
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, result, "OK");
            }
            else
            {
                IsShowSuccess = true;
                MessagingCenter.Send(this, AppConstants.ParameterConstant.RefreshDataPlaceOrder);
            }
            VisibleLoadView = false;
        }

        #endregion Function
    }
}

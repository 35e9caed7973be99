using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Resources;
using GalraVo.Services.Order;
using GalraVo.ViewModels.Order;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services;
using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.ViewModels.Condition
{
    /// <summary>
    /// The condition types the condition order form offers, in the order of its combobox.
    /// </summary>
    public enum TypeConditionOrder
    {
        StopLoss = 0,
        OCO = 1,
        BullBear = 2,
        TrailingStop = 3,
        MarketIfTouched = 4,
        LimitIfTouched = 5,
        Up = 6,
        Down = 7
    }

    /// <summary>
    /// The conditional order form of the place-order tab (PlaceOrderPageViewModel.ConditionOrderVM):
    /// the contract, side and trading password come from the tab; the order goes to
    /// IOrderService.ConditionalOrder.
    /// </summary>
    public class ConditionOrderViewModel : BindableBase
    {
        /// <summary>
        /// What each condition type is called in the gateway's ConditionPriceType field.
        /// </summary>
        private static readonly string[] ConditionPriceTypes = { "SL", "OCO", "B&B", "TS", "MIT", "LIT", "UP", "DOWN" };

        private readonly PlaceOrderPageViewModel _owner;
        private readonly IOrderService _orderService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IPropertyService _propertyService;

        private bool _isProcessing;
        private int _conditionTypeIndex;
        private bool _isBuy = true;
        private string _quantity;
        private string _price;
        private string _triggerPrice;
        private string _spread;
        private string _adjustedPrice;
        private string _lossStep;
        private string _profitStep;
        private string _password;

        public ConditionOrderViewModel(PlaceOrderPageViewModel owner, IOrderService orderService, IPageDialogService pageDialogService)
        {
            _owner = owner;
            _orderService = orderService;
            _pageDialogService = pageDialogService;
            _propertyService = ((App)Application.Current).Container.Resolve<IPropertyService>();

            ListConditionType = new List<string>
            {
                AppResources._1500, AppResources._1290, AppResources._1293, AppResources._1501,
                AppResources._1502, AppResources._1503, AppResources._1291, AppResources._1292
            };

            SelectSideCommand = new DelegateCommand<string>(side => IsBuy = side == "B");
            IncreaseQuantityCommand = new DelegateCommand(() => Quantity = StepQuantity(Quantity, TradingConstants.QuantityStep));
            DecreaseQuantityCommand = new DelegateCommand(() => Quantity = StepQuantity(Quantity, -TradingConstants.QuantityStep));
            IncreasePriceCommand = new DelegateCommand(() => Price = StepPrice(Price, TradingConstants.UnitPriceStep));
            DecreasePriceCommand = new DelegateCommand(() => Price = StepPrice(Price, -TradingConstants.UnitPriceStep));
            IncreaseTriggerPriceCommand = new DelegateCommand(() => TriggerPrice = StepPrice(TriggerPrice, TradingConstants.UnitPriceStep));
            DecreaseTriggerPriceCommand = new DelegateCommand(() => TriggerPrice = StepPrice(TriggerPrice, -TradingConstants.UnitPriceStep));
            PullMatchPriceCommand = new DelegateCommand(PullMatchPrice);
            MaxQuantityCommand = new DelegateCommand(() => Quantity = MaxQuantity);
            SendOrderCommand = new DelegateCommand(async () => await SendOrder());
        }

        public PlaceOrderPageViewModel Owner => _owner;

        public List<string> ListConditionType { get; }

        /// <summary>
        /// The combobox's selected index; CurrentConditionTypeIndex is the same as a condition type.
        /// </summary>
        public int ConditionTypeIndex
        {
            get => _conditionTypeIndex;
            set
            {
                if (SetProperty(ref _conditionTypeIndex, value))
                {
                    RaisePropertyChanged(nameof(CurrentConditionTypeIndex));
                    RaisePropertyChanged(nameof(IsShowPrice));
                    RaisePropertyChanged(nameof(IsShowSpread));
                    RaisePropertyChanged(nameof(IsShowProfitLoss));
                }
            }
        }

        public TypeConditionOrder CurrentConditionTypeIndex => (TypeConditionOrder)ConditionTypeIndex;

        /// <summary>
        /// A market-if-touched order becomes a market order, so it has no price of its own.
        /// </summary>
        public bool IsShowPrice => CurrentConditionTypeIndex != TypeConditionOrder.MarketIfTouched;

        public bool IsShowSpread => CurrentConditionTypeIndex == TypeConditionOrder.TrailingStop
            || CurrentConditionTypeIndex == TypeConditionOrder.BullBear
            || CurrentConditionTypeIndex == TypeConditionOrder.Up
            || CurrentConditionTypeIndex == TypeConditionOrder.Down;

        public bool IsShowProfitLoss => CurrentConditionTypeIndex == TypeConditionOrder.OCO
            || CurrentConditionTypeIndex == TypeConditionOrder.BullBear;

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

        public string MaxQuantity => _owner.GetMaxQuantity(IsBuy);

        public string Quantity { get => _quantity; set => SetProperty(ref _quantity, value); }
        public string Price { get => _price; set => SetProperty(ref _price, value); }

        /// <summary>
        /// The price that activates the order (PriceCondition).
        /// </summary>
        public string TriggerPrice { get => _triggerPrice; set => SetProperty(ref _triggerPrice, value); }
        public string Spread { get => _spread; set => SetProperty(ref _spread, value); }
        public string AdjustedPrice { get => _adjustedPrice; set => SetProperty(ref _adjustedPrice, value); }
        public string LossStep { get => _lossStep; set => SetProperty(ref _lossStep, value); }
        public string ProfitStep { get => _profitStep; set => SetProperty(ref _profitStep, value); }
        public string Password { get => _password; set => SetProperty(ref _password, value); }

        public ICommand SelectSideCommand { get; }
        public ICommand IncreaseQuantityCommand { get; }
        public ICommand DecreaseQuantityCommand { get; }
        public ICommand IncreasePriceCommand { get; }
        public ICommand DecreasePriceCommand { get; }
        public ICommand IncreaseTriggerPriceCommand { get; }
        public ICommand DecreaseTriggerPriceCommand { get; }
        public ICommand PullMatchPriceCommand { get; }
        public ICommand MaxQuantityCommand { get; }
        public ICommand SendOrderCommand { get; }

        public void RefreshMaxQuantity() => RaisePropertyChanged(nameof(MaxQuantity));

        /// <summary>
        /// Clears what was typed for the previous condition type or contract.
        /// </summary>
        public void ResetPage()
        {
            Price = "";
            TriggerPrice = "";
            Spread = "";
            AdjustedPrice = "";
            LossStep = "";
            ProfitStep = "";
            Password = "";
        }

        private static string StepQuantity(string text, int step)
        {
            var quantity = string.IsNullOrEmpty(text) ? 0 : (int)NumberHelpers.ConvertToDouble(text);
            quantity += step;
            return quantity < 1 ? "1" : quantity.ToString();
        }

        private string StepPrice(string text, double step)
        {
            var price = string.IsNullOrEmpty(text) ? _owner.StockInfo?.RefPrice ?? 0 : NumberHelpers.ConvertToDouble(text);
            price = Math.Round(price + step, 1);
            return price < 0 ? text : price.ToString("0.0", CultureInfo.InvariantCulture);
        }

        private void PullMatchPrice()
        {
            var matchPrice = _owner.StockObject?.MatchPrice;
            if (!string.IsNullOrEmpty(matchPrice))
            {
                Price = matchPrice.Replace(",", "");
            }
        }

        private async Task SendOrder()
        {
            if (_isProcessing || string.IsNullOrEmpty(_owner.StockCode))
            {
                return;
            }
            _isProcessing = true;
            try
            {
                var quantity = NumberHelpers.ConvertToDouble(Quantity);
                if (string.IsNullOrEmpty(Quantity) || quantity <= 0)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1252, "OK");
                    return;
                }
                if (quantity > TradingConstants.OrderLimit)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1240, "OK");
                    return;
                }
                if (string.IsNullOrEmpty(TriggerPrice))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1189, "OK");
                    MessagingCenter.Send((App)Application.Current, ParameterConstant.RequestFocusActivateTriggerPrice);
                    return;
                }
                if (IsShowPrice && string.IsNullOrEmpty(Price))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1253, "OK");
                    return;
                }

                if (!await _owner.CheckTradingPassword(Password, ParameterConstant.ConditionOrderFocusPassword))
                {
                    Password = "";
                    return;
                }

                // A market-if-touched order is sent at the band's edge on its side, as a market order.
                var stockInfo = _owner.StockInfo;
                var price = IsShowPrice
                    ? NumberHelpers.ConvertToDouble(Price)
                    : stockInfo == null ? 0 : IsBuy ? stockInfo.CeilPrice : stockInfo.FloorPrice;
                var responseCode = await _orderService.ConditionalOrder(IsBuy,
                    _propertyService.GetValueAsync<string>(ParameterConstant.ClientCode),
                    _owner.StockCode,
                    ((long)quantity).ToString(),
                    price,
                    NumberHelpers.ConvertToDouble(TriggerPrice),
                    IsShowPrice ? TradingConstants.LOOrder : TradingConstants.MtlOrder,
                    ConditionPriceTypes[ConditionTypeIndex],
                    NumberHelpers.ConvertToDouble(Spread),
                    NumberHelpers.ConvertToDouble(AdjustedPrice),
                    NumberHelpers.ConvertToDouble(LossStep),
                    NumberHelpers.ConvertToDouble(ProfitStep));
                Password = "";
                await _owner.ShowOrderResult(responseCode);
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
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models.Dto;
using GalraVo.Resources;
using GalraVo.Services.Account;
using GalraVo.Services.Database;
using GalraVo.Services.Order;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.ViewModels.Order
{
    /// <summary>
    /// The popup that buys or sells from a saved template: the template's values, with the
    /// quantity and prices still open to change, and the trading password. A normal template
    /// (type "1") is placed as the place-order tab places an order; the other types go out as
    /// conditional orders (OCO, UP, DOWN, B&amp;B).
    /// </summary>
    public class DetailOrderTemplateViewViewModel : ViewModelBase
    {
        private static readonly string[] ConditionPriceTypes = { "", "", "OCO", "UP", "DOWN", "B&B" };

        private readonly IOrderService _orderService;
        private readonly IAccountService _accountService;
        private readonly IDatabaseService _databaseService;
        private readonly IPropertyService _propertyService;
        private readonly IPageDialogService _pageDialogService;

        private bool _isProcessing;
        private OrderTemplateModel _orderTemplateModel;
        private bool _isBuy;
        private string _stockCode;
        private string _newQuantity;
        private string _newPrice;
        private string _newTriggerPrice;
        private string _newBuyPrice;
        private string _newSellPrice;
        private string _password;
        private bool _isTypePasswordOneTime;
        private bool _isShowCombobox;
        private string _resultMessage;

        public DetailOrderTemplateViewViewModel(
            INavigationService navigationService,
            IOrderService orderService,
            IAccountService accountService,
            IDatabaseService databaseService,
            IPropertyService propertyService,
            IPageDialogService pageDialogService) : base(navigationService)
        {
            _orderService = orderService;
            _accountService = accountService;
            _databaseService = databaseService;
            _propertyService = propertyService;
            _pageDialogService = pageDialogService;

            OrderTemplateModel = new OrderTemplateModel();
            OrderCommand = new DelegateCommand(async () => await SendOrder());
            BackCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
        }

        public OrderTemplateModel OrderTemplateModel
        {
            get => _orderTemplateModel;
            set
            {
                if (SetProperty(ref _orderTemplateModel, value))
                {
                    RaisePropertyChanged(nameof(IsNormalOrder));
                    RaisePropertyChanged(nameof(IsShowPrice));
                    RaisePropertyChanged(nameof(IsShowBuyPrice));
                    RaisePropertyChanged(nameof(IsShowSellPrice));
                }
            }
        }

        public bool IsBuy
        {
            get => _isBuy;
            set
            {
                if (SetProperty(ref _isBuy, value))
                {
                    RaisePropertyChanged(nameof(IsShowBuyPrice));
                    RaisePropertyChanged(nameof(IsShowSellPrice));
                }
            }
        }

        public string StockCode { get => _stockCode; set => SetProperty(ref _stockCode, value); }

        public bool IsNormalOrder => OrderTemplateModel?.OrderType == "1";

        /// <summary>
        /// A B&amp;B template takes its price as a buy price or a sell price, by the side chosen.
        /// </summary>
        public bool IsShowPrice => OrderTemplateModel?.OrderType != "5";
        public bool IsShowBuyPrice => OrderTemplateModel?.OrderType == "5" && IsBuy;
        public bool IsShowSellPrice => OrderTemplateModel?.OrderType == "5" && !IsBuy;

        public string NewQuantity { get => _newQuantity; set => SetProperty(ref _newQuantity, value); }
        public string NewPrice { get => _newPrice; set => SetProperty(ref _newPrice, value); }

        /// <summary>
        /// The activation price of a conditional template.
        /// </summary>
        public string NewTriggerPrice { get => _newTriggerPrice; set => SetProperty(ref _newTriggerPrice, value); }
        public string NewBuyPrice { get => _newBuyPrice; set => SetProperty(ref _newBuyPrice, value); }
        public string NewSellPrice { get => _newSellPrice; set => SetProperty(ref _newSellPrice, value); }
        public string Password { get => _password; set => SetProperty(ref _password, value); }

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
        /// The price types a normal template can be placed at instead of a number.
        /// </summary>
        public List<string> ListPriceSuggestion { get; } = new List<string>
        {
            TradingConstants.AtoOrder, TradingConstants.AtcOrder, TradingConstants.MtlOrder,
            TradingConstants.MokOrder, TradingConstants.MakOrder
        };

        public bool IsShowCombobox { get => _isShowCombobox; set => SetProperty(ref _isShowCombobox, value); }

        public string SelectedPriceSuggestion
        {
            get => null;
            set
            {
                if (value == null)
                {
                    return;
                }
                NewPrice = value;
                IsShowCombobox = false;
                RaisePropertyChanged();
            }
        }

        public string ResultMessage { get => _resultMessage; set => SetProperty(ref _resultMessage, value); }

        public ICommand OrderCommand { get; }
        public ICommand BackCommand { get; }

        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters == null)
            {
                return;
            }
            if (parameters.ContainsKey(ParameterConstant.ModifyOrderTemplateIsBuy))
            {
                IsBuy = parameters.GetValue<bool>(ParameterConstant.ModifyOrderTemplateIsBuy);
            }
            if (parameters.ContainsKey(ParameterConstant.StockCodeOrderTemplate))
            {
                StockCode = parameters.GetValue<string>(ParameterConstant.StockCodeOrderTemplate);
            }
            if (parameters.ContainsKey(ParameterConstant.OrderTemplateModel)
                && parameters[ParameterConstant.OrderTemplateModel] is OrderTemplateModel template)
            {
                OrderTemplateModel = template;
                NewQuantity = template.Quantity;
                NewPrice = template.Price;
                NewBuyPrice = template.Price;
                NewSellPrice = template.Price;
            }

            try
            {
                var accountInfo = await _accountService.CheckAccountInfo(_propertyService.GetValueAsync<string>(ParameterConstant.SessionToken));
                IsTypePasswordOneTime = accountInfo != null && accountInfo.TradingPass1By1 == 0 && accountInfo.CheckPass2 == 1;
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        private async Task SendOrder()
        {
            if (_isProcessing || string.IsNullOrEmpty(StockCode))
            {
                return;
            }
            _isProcessing = true;
            try
            {
                var quantity = NumberHelpers.ConvertToDouble(NewQuantity);
                if (string.IsNullOrEmpty(NewQuantity) || quantity <= 0)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1252, "OK");
                    MessagingCenter.Send((App)Application.Current, ParameterConstant.OrderpageRequestFocusQuantity);
                    return;
                }
                var priceText = IsShowBuyPrice ? NewBuyPrice : IsShowSellPrice ? NewSellPrice : NewPrice;
                if (string.IsNullOrEmpty(priceText))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1253, "OK");
                    MessagingCenter.Send((App)Application.Current,
                        IsShowBuyPrice ? ParameterConstant.OrderTemplateRequestFocusBuyPrice
                        : IsShowSellPrice ? ParameterConstant.OrderTemplateRequestFocusSellPrice
                        : ParameterConstant.OrderTemplateRequestFocusPrice);
                    return;
                }
                if (!IsNormalOrder && string.IsNullOrEmpty(NewTriggerPrice))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1189, "OK");
                    MessagingCenter.Send((App)Application.Current, ParameterConstant.OrderTemplateRequestFocusTriggerPrice);
                    return;
                }
                if (!await CheckTradingPassword())
                {
                    Password = "";
                    return;
                }

                var clientCode = _propertyService.GetValueAsync<string>(ParameterConstant.ClientCode);
                var isNumber = double.TryParse(priceText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var price);
                if (!isNumber)
                {
                    // A price type is sent with the band's edge on the order's side.
                    var stockInfo = await _databaseService.GetItemStockInfoAsync(StockCode, false);
                    price = stockInfo == null ? 0 : IsBuy ? stockInfo.CeilPrice : stockInfo.FloorPrice;
                }
                var priceType = isNumber ? TradingConstants.LOOrder : priceText;

                long responseCode;
                if (IsNormalOrder)
                {
                    responseCode = await _orderService.PlaceOrder(IsBuy ? "BUY" : "SELL", clientCode, StockCode,
                        ((long)quantity).ToString(), price, priceType);
                }
                else
                {
                    var orderType = (int)NumberHelpers.ConvertToDouble(OrderTemplateModel.OrderType);
                    responseCode = await _orderService.ConditionalOrder(IsBuy, clientCode, StockCode,
                        ((long)quantity).ToString(), price,
                        NumberHelpers.ConvertToDouble(NewTriggerPrice),
                        priceType,
                        orderType > 0 && orderType < ConditionPriceTypes.Length ? ConditionPriceTypes[orderType] : "",
                        NumberHelpers.ConvertToDouble(OrderTemplateModel.Spread),
                        0,
                        NumberHelpers.ConvertToDouble(OrderTemplateModel.LossNo),
                        NumberHelpers.ConvertToDouble(OrderTemplateModel.ProfitNo));
                }
                Password = "";

                if (responseCode == 0)
                {
                    ResultMessage = AppResources._1180;
                    var account = await _accountService.UpdateTradingPassOne(_propertyService.GetValueAsync<string>(ParameterConstant.SessionToken));
                    if (account != null && account.TradingPass1By1 == 0 && account.CheckPass2 == 1)
                    {
                        IsTypePasswordOneTime = true;
                    }
                }
                else
                {
                    ResultMessage = await ErrorCodeHelper.GetErrorMessage(responseCode);
                }
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, ResultMessage, "OK");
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

        private async Task<bool> CheckTradingPassword()
        {
            if (IsTypePasswordOneTime)
            {
                return true;
            }
            if (!string.IsNullOrEmpty(Password))
            {
                var checkPassword = await _accountService.ValidateTradingPassword(_propertyService.GetValueAsync<string>(ParameterConstant.ClientCode), Password);
                if (checkPassword != null && checkPassword.CheckTradingPassword == 1)
                {
                    return true;
                }
            }
            await _pageDialogService.DisplayAlertAsync(AppResources._1001, string.IsNullOrEmpty(Password) ? AppResources._1190 : AppResources._1188, "OK");
            return false;
        }
    }
}

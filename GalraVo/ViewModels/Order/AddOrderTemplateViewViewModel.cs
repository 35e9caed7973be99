using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Resources;
using GalraVo.Services.Database;
using GalraVo.Services.Order;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.ViewModels.Order
{
    /// <summary>
    /// The popup that adds an order template: its type (1 normal ... 5 B&amp;B), contract, quantity,
    /// price (a number or a price type), profit and loss steps and spread. At most five templates
    /// are kept.
    /// </summary>
    public class AddOrderTemplateViewViewModel : ViewModelBase
    {
        private readonly IOrderTemplateService _orderTemplateService;
        private readonly IDatabaseService _databaseService;
        private readonly IPageDialogService _pageDialogService;

        private ObservableCollection<OrderTemplateModelExtend> _checkListTemplateOrder;
        private bool _isProcessing;
        private int _currentConditionTypeIndex;
        private List<string> _listSymbol;
        private string _newSymbol;
        private string _newQuantity;
        private string _textPriceSearch;
        private string _newProfit;
        private string _newLossNo;
        private string _newSpread;
        private bool _isShowCombobox;

        public AddOrderTemplateViewViewModel(
            INavigationService navigationService,
            IOrderTemplateService orderTemplateService,
            IDatabaseService databaseService,
            IPageDialogService pageDialogService) : base(navigationService)
        {
            _orderTemplateService = orderTemplateService;
            _databaseService = databaseService;
            _pageDialogService = pageDialogService;

            ListConditionType = new List<string>
            {
                AppResources._1289, AppResources._1290, AppResources._1291, AppResources._1292, AppResources._1293
            };
            ListSymbol = new List<string>();

            AddCommand = new DelegateCommand(async () => await AddTemplate());
            BackCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
        }

        /// <summary>
        /// The template types in the order of their codes "1" to "5".
        /// </summary>
        public List<string> ListConditionType { get; }

        public int CurrentConditionTypeIndex
        {
            get => _currentConditionTypeIndex;
            set
            {
                if (SetProperty(ref _currentConditionTypeIndex, value))
                {
                    RaisePropertyChanged(nameof(IsShowProfitLoss));
                }
            }
        }

        /// <summary>
        /// Normal, OCO and UP templates have no profit, loss or spread (the view clears them).
        /// </summary>
        public bool IsShowProfitLoss => CurrentConditionTypeIndex > 2;

        public List<string> ListSymbol { get => _listSymbol; set => SetProperty(ref _listSymbol, value); }
        public string NewSymbol { get => _newSymbol; set => SetProperty(ref _newSymbol, value); }
        public string NewQuantity { get => _newQuantity; set => SetProperty(ref _newQuantity, value); }

        public string TextPriceSearch
        {
            get => _textPriceSearch;
            set
            {
                if (SetProperty(ref _textPriceSearch, value) && IsCheckFocus)
                {
                    IsShowCombobox = !double.TryParse(value, out double _);
                }
            }
        }

        /// <summary>
        /// The price types offered instead of a number.
        /// </summary>
        public List<string> ListPriceSuggestion { get; } = new List<string>
        {
            TradingConstants.AtoOrder, TradingConstants.AtcOrder, TradingConstants.MtlOrder,
            TradingConstants.MokOrder, TradingConstants.MakOrder
        };

        /// <summary>
        /// A price type picked from the suggestions becomes the price.
        /// </summary>
        public string SelectedPriceSuggestion
        {
            get => null;
            set
            {
                if (value == null)
                {
                    return;
                }
                TextPriceSearch = value;
                IsShowCombobox = false;
                RaisePropertyChanged();
            }
        }

        public string NewProfit { get => _newProfit; set => SetProperty(ref _newProfit, value); }
        public string NewLossNo { get => _newLossNo; set => SetProperty(ref _newLossNo, value); }
        public string NewSpread { get => _newSpread; set => SetProperty(ref _newSpread, value); }

        /// <summary>
        /// True while the price entry has the focus.
        /// </summary>
        public bool IsCheckFocus { get; set; }

        public bool IsShowCombobox { get => _isShowCombobox; set => SetProperty(ref _isShowCombobox, value); }

        public ICommand AddCommand { get; }
        public ICommand BackCommand { get; }

        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters != null && parameters.ContainsKey(ParameterConstant.CheckListTemplateOrder))
            {
                _checkListTemplateOrder = parameters.GetValue<ObservableCollection<OrderTemplateModelExtend>>(ParameterConstant.CheckListTemplateOrder);
            }

            try
            {
                var list = await _databaseService.GetStockSymbolAsync(false);
                if (list != null)
                {
                    ListSymbol = list.Select(x => x.DerivativesCode).Where(x => !string.IsNullOrEmpty(x)).ToList();
                    if (string.IsNullOrEmpty(NewSymbol))
                    {
                        NewSymbol = ListSymbol.FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        private async Task AddTemplate()
        {
            if (_isProcessing)
            {
                return;
            }
            _isProcessing = true;
            try
            {
                if (_checkListTemplateOrder != null && _checkListTemplateOrder.Count >= 5)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1305, "OK");
                    return;
                }
                if (string.IsNullOrEmpty(NewQuantity) || NumberHelpers.ConvertToDouble(NewQuantity) <= 0)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1252, "OK");
                    return;
                }
                if (string.IsNullOrEmpty(TextPriceSearch))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1253, "OK");
                    return;
                }

                var result = await _orderTemplateService.AddTemplateOrder(
                    (CurrentConditionTypeIndex + 1).ToString(),
                    NewSymbol,
                    NewQuantity,
                    TextPriceSearch,
                    NewProfit ?? "",
                    NewLossNo ?? "",
                    NewSpread ?? "");
                if (result == 0)
                {
                    // The list under the popup is read again.
                    await NavigationService.GoBackAsync(new NavigationParameters
                    {
                        { ParameterConstant.CheckListTemplateOrder, true }
                    });
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, await ErrorCodeHelper.GetErrorMessage(result), "OK");
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
                await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1008, "OK");
            }
            finally
            {
                _isProcessing = false;
            }
        }
    }
}

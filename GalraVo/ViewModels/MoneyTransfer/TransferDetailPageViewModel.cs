/*
 * Backs the money-transfer detail form. The trans type arrives as a navigation parameter and
 * decides which limit the transfer service is asked for and which text template describes the
 * order. The user's quantity and trading password, plus a fee fetched from the service, feed
 * ConfirmOrder. Quantity and password changes re-raise ConfirmButtonIsEnabled and TransferInfo,
 * which are computed on each read. A fee of -1 marks "not calculated", and ConfirmOrder will not
 * send an order until CalculateFee has stored a real fee. While the page is active, it also
 * reloads the limit whenever the App broadcasts its ForceStartTimer message.
 */
using System;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.Converters;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Resources;
using GalraVo.ViewModels.Login;
using GalraVo.Services.Account;
using GalraVo.Services.Transfer;

using FFImageLoading.Svg.Forms;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.ViewModels.MoneyTransfer
{
    public class TransferDetailPageViewModel : ViewModelBase, IActiveAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IPropertyService _propertyService;
        private readonly ITransferService _transferService;
        private readonly IAccountService _accountService;


        private string _transType;
        /// <summary>
        /// Parsed whole-number quantity behind the Quantity text; validation, the fee request, the
        /// limit check and the order all use this value, not _qtty.
        /// </summary>
        private long _quantity;
        private string _tradingPassword;
        private long _maxQuantity;
        private bool _isProcessingOrder;

        /// <summary>
        /// Format string chosen by GetMaxQuantity for the trans type; it is empty for an unknown
        /// type, which makes TransferInfo empty.
        /// </summary>
        private string _templateTransferInfo;
        private string _clientCode;
        private string _clientName;
        /// <summary>
        /// Client name after StringToSign2Converter, set in OnNavigatingTo; this, not _clientName,
        /// is written into TransferInfo.
        /// </summary>
        private string _clientNameNoSign;

        private bool _isViewPass;

        //Detail transfer page
        private string _qtty;
        /// <summary>
        /// -1 is the "no fee yet" sentinel, set on construction, on reset, on a zero quantity and
        /// when the fee request fails.
        /// </summary>
        private long _fee;
        private bool _isVisibleLable;
        private bool _isRefreshing;
        private bool _isActive;

        public event EventHandler IsActiveChanged;

        public string TransType
        {
            get => _transType;
            set => SetProperty(ref _transType, value);
        }

        public long MaxQuantity
        {
            get => _maxQuantity;
            set => SetProperty(ref _maxQuantity, value);
        }

        /// <summary>
        /// Normalises the text. Blank input becomes 0 with empty text. Other input is parsed as a
        /// double, and Convert.ToInt64 rounds it to the nearest whole number (midpoint to even), so
        /// input parsed as 12.6 is stored as 13 and shown as "13". A value beyond the long range
        /// makes the setter throw OverflowException. Change is raised even when nothing changed, so
        /// the bound entry is rewritten with the normalised text.
        /// </summary>
        public string Quantity
        {
            get => _qtty;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    _quantity = 0;
                    _qtty = "";
                }
                else
                {
                    _quantity = Convert.ToInt64(NumberHelpers.ConvertToDouble(value));
                    _qtty = _quantity.ToString();
                }

                RaisePropertyChanged();
                RaisePropertyChanged(nameof(ConfirmButtonIsEnabled));
                RaisePropertyChanged(nameof(TransferInfo));
            }
        }

        public string TradingPassword
        {
            get => _tradingPassword;
            set
            {
                // Only a real change re-evaluates the confirm button.
                if (SetProperty(ref _tradingPassword, value))
                {
                    RaisePropertyChanged(nameof(ConfirmButtonIsEnabled));
                }
            }
        }

        /// <summary>
        /// Computed on every read from ValidateOrder; the Quantity and TradingPassword setters
        /// raise its change notice.
        /// </summary>
        public bool ConfirmButtonIsEnabled => ValidateOrder();

        public bool IsProcessingOrder
        {
            get => _isProcessingOrder;
            set => SetProperty(ref _isProcessingOrder, value);
        }

        public bool IsVisibleLable
        {
            get => _isVisibleLable;
            set => SetProperty(ref _isVisibleLable, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        private bool _isRefreshData;
        public bool IsRefreshData
        {
            get => _isRefreshData;
            set => SetProperty(ref _isRefreshData, value);
        }

        public string FeeForDisplay
        {
            get
            {
                // Shows the fee with English culture formatting, or the resource text while _fee
                // is the -1 sentinel. It has no backing field, so code that changes _fee raises
                // FeeForDisplay itself, as ResetForm and CalculateFee do.
                if (_fee != -1)
                {
                    return _fee.ToString(AppSettings.EnglishCultureInfo);
                }

                return AppResources._1217;
            }
        }

        public string TransferInfo => GenerateTransferInfo();

        public DelegateCommand CalculateFeeCommand { get; set; }
        public DelegateCommand ClickMoneyTranferHistoryCommand { get; set; }

        public DelegateCommand RefreshCommand { get; set; }

        public bool IsActive
        {
            get => _isActive;
            // SetProperty runs IsActiveChange only when the value actually changes, so each
            // activation subscribes once and each deactivation unsubscribes once.
            set => SetProperty(ref _isActive, value, IsActiveChange);
        }

        public bool IsViewPass
        {
            get => _isViewPass;
            set
            {
                if (SetProperty(ref _isViewPass, value))
                {
                    RaisePropertyChanged(nameof(LinkSvg));
                }
            }
        }


        /// <summary>
        /// Eye icon path that follows IsViewPass; the IsViewPass setter raises LinkSvg's change
        /// because LinkSvg is computed.
        /// </summary>
        public string LinkSvg
        {
            get
            {
                if (IsViewPass)
                {
                    return "resource://GalraVo.Resources.Svg.icon_eye_view_private.svg";
                }
                else
                {
                    return "resource://GalraVo.Resources.Svg.icon_eye_view.svg";
                }
            }
        }

        public TransferDetailPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IPropertyService propertyService, ITransferService transferService, IAccountService accountService) :
            base(navigationService)
        {
            this._pageDialogService = pageDialogService;
            this._propertyService = propertyService;
            this._transferService = transferService;
            this._accountService = accountService;

            // Starts with IsViewPass true, so LinkSvg begins on the private-eye icon.
            IsViewPass = true;
            ViewPassCommand = new DelegateCommand(ViewPass);
            CalculateFeeCommand = new DelegateCommand(async () => await CalculateFee());

            ClickMoneyTranferHistoryCommand = new DelegateCommand(ClickMoneyTranferHistory);
            // Client code and name are read once, at construction, from the property service.
            _clientCode = propertyService.GetValueAsync<string>(AppConstants.AccountConstants.ClientCode);
            _clientName = propertyService.GetValueAsync<string>(AppConstants.AccountConstants.ClientName);
            // Fee starts at the sentinel so ConfirmOrder rejects orders until a fee is calculated.
            _fee = -1;
            IsVisibleLable = false;
            RefreshCommand = new DelegateCommand(LoadingData);
        }

        public System.Windows.Input.ICommand ViewPassCommand { get; set; }
        private void ViewPass()
        {
            IsViewPass = !IsViewPass;
        }


        /// <summary>
        /// Reads the trans type, resets the form, loads the limit and template for that type, then
        /// builds the sign-free client name used by TransferInfo. A missing or blank type shows an
        /// alert and navigates back. Until the last step, string.Format writes the null name as
        /// empty text.
        /// </summary>
        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey(AppConstants.MoneyTransferConstants.TransType))
            {
                TransType = parameters[AppConstants.MoneyTransferConstants.TransType].ToString();
            }

            //Check TransType
            if (string.IsNullOrWhiteSpace(_transType))
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1008, "OK");
                await NavigationService.GoBackAsync();
            }

            ResetForm();
            await GetMaxQuantity();

            //generate clientName_no_sign
            _clientNameNoSign = new StringToSign2Converter().Convert(_clientName, typeof(string), 0, null).ToString();
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // When the page is navigated to with the RefreshPageAfterLostSession key, the limit is
            // reloaded and the quantity and fee are cleared, while the password is kept.
            if (parameters != null && parameters.ContainsKey(AppSettings.RefreshPageAfterLostSession))
            {
                await GetMaxQuantity();
                Quantity = "";
                _fee = -1;
                IsVisibleLable = false;
            }
        }

        /// <summary>
        /// Refresh handler: reloads the limit, then clears IsRefreshing so the spinner stops. This
        /// also happens after a failed load, because GetMaxQuantity catches its own errors.
        /// </summary>
        private async void LoadingData()
        {
            await GetMaxQuantity();
            IsRefreshing = false;
        }

        /// <summary>
        /// Maps the trans type to its template and to the service call and field that give the
        /// maximum quantity. Type 1 reads AvailTransfer from GetCash; types 2, 4 and 3 read
        /// DFPTS4P, DVSD4W and DFPTS4W from GetMaxMargin. A null result leaves MaxQuantity at its
        /// previous value. An exception is logged and swallowed, after the template has already
        /// been set.
        /// </summary>
        private async Task GetMaxQuantity()
        {
            try
            {
                switch (_transType)
                {
                    case "1":
                        _templateTransferInfo = AppConstants.TradingConstants.TransferInfo_Type_1;
                        AccountCashInfo cash = await _transferService.GetCash();
                        if (cash != null)
                        {
                            MaxQuantity = cash.AvailTransfer;
                        }

                        break;
                    case "2":
                        _templateTransferInfo = AppConstants.TradingConstants.TransferInfo_Type_2;
                        MaxMargin maxMargin = await _transferService.GetMaxMargin();
                        if (maxMargin != null) MaxQuantity = maxMargin.DFPTS4P;
                        break;
                    case "4":
                        _templateTransferInfo = AppConstants.TradingConstants.TransferInfo_Type_3;
                        MaxMargin mm = await _transferService.GetMaxMargin();
                        if (mm != null) MaxQuantity = mm.DVSD4W;
                        break;
                    case "3":
                        _templateTransferInfo = AppConstants.TradingConstants.TransferInfo_Type_4;
                        MaxMargin mmg = await _transferService.GetMaxMargin();
                        if (mmg != null) MaxQuantity = mmg.DFPTS4W;
                        break;
                    default:
                        // An unknown type gives no template and a limit of 0, so any positive
                        // quantity fails the limit check in ConfirmOrder.
                        _templateTransferInfo = "";
                        MaxQuantity = 0;
                        break;
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
        }

        private void ResetForm()
        {
            // Goes through the property setters so the entry text, the confirm button and
            // TransferInfo all refresh.
            Quantity = "0";
            TradingPassword = "";
            _fee = -1;
            IsVisibleLable = false;
            RaisePropertyChanged(nameof(FeeForDisplay));
        }

        private bool ValidateOrder()
        {
            // Only checks for a positive quantity and a non-empty password; the fee and the limit
            // are checked later in ConfirmOrder.
            if (_quantity <= 0 || string.IsNullOrEmpty(_tradingPassword))
            {
                return false;
            }

            return true;
        }

        private string GenerateTransferInfo()
        {
            var info = "";
            // Template, client code, client name and a positive quantity are all required;
            // otherwise TransferInfo is empty. The template receives the client code, the
            // sign-free name and the quantity formatted by StringToMoneyConvert.
            if (!string.IsNullOrWhiteSpace(_templateTransferInfo) && !string.IsNullOrWhiteSpace(_clientCode) && !string.IsNullOrWhiteSpace(_clientName) && _quantity > 0)
            {
                var converter = new StringToMoneyConvert();
                var convertQuality = converter.Convert(_quantity, typeof(string), 3, null);
                info = string.Format(_templateTransferInfo, _clientCode, _clientNameNoSign, convertQuality);
            }

            return info;
        }

        private async Task CalculateFee()
        {
            try
            {
                // A zero quantity clears the fee and hides the fee label instead of calling the
                // service.
                if (_quantity > 0)
                {
                    _fee = await _transferService.GetFee(_quantity, _transType);
                    IsVisibleLable = true;
                }
                else
                {
                    _fee = -1;
                    IsVisibleLable = false;
                }
            }
            catch (Exception)
            {
                // A failed fee request restores the sentinel, so ordering stays blocked, and
                // alerts the user.
                _fee = -1;
                await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1203, "OK");
            }
            finally
            {
                // Raised on every path because FeeForDisplay reads _fee directly.
                RaisePropertyChanged(nameof(FeeForDisplay));
            }
        }

        /// <summary>
        /// Runs the checks in order: valid form, no order already in flight, fee calculated,
        /// quantity within MaxQuantity, then the trading password against the account service, and
        /// only then AddOrder. Returns false only when the service reports a wrong trading
        /// password; every other outcome, including success and skipped orders, returns true.
        /// Example: quantity 500 with MaxQuantity 300 stops at the limit alert without contacting
        /// any service.
        /// </summary>
        public async Task<bool> ConfirmOrder()
        {
            if (!ValidateOrder())
            {
                return true;
            }

            // Ignores a second tap while an order is being processed.
            if (IsProcessingOrder)
            {
                return true;
            }

            IsProcessingOrder = true;

            // Early returns before the try block clear IsProcessingOrder themselves, because the
            // finally covers only the try.
            if (_fee == -1)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1203, "OK");
                IsProcessingOrder = false;
                return true;
            }

            if (_quantity > MaxQuantity)
            {
                await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1204, "OK");
                IsProcessingOrder = false;
                return true;
            }

            try
            {
                //validate trading password
                var accountInfo = await _accountService.ValidateTradingPassword(_clientCode, _tradingPassword);
                if (accountInfo == null)
                {
                    // Gives the session-expired flow time to raise its own dialog, so two alerts
                    // do not show at once. When another dialog or the login page is already
                    // showing, no alert is added, and no order is sent either way.
                    await Task.Delay(500);
                    if (!ErrorCodeHelper.IsAppearingDialog && !LoginPageViewModel.IsAppearingLogin)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1046, "OK");
                    }
                    return true;
                }
                else if (accountInfo.CheckTradingPassword != 1)
                {
                    // Any CheckTradingPassword value other than 1 counts as a wrong password, and
                    // no order is sent.
                    await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources.ERROR_CHECKTRADINGPASS,
                        "OK");
                    return false;
                }

                // TransferInfo is built here from the current quantity, template and client data.
                var addNewOrderResult = await _transferService.AddOrder(_fee, _transType, _quantity, TransferInfo);

                // 0 means success: the form is cleared and the limit is reloaded to reflect the
                // transfer. Any other code is turned into a message by ErrorCodeHelper.
                if (addNewOrderResult == 0)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1180, "OK");
                    ResetForm();
                    await GetMaxQuantity();
                }
                else
                {
                    var errorMessage = await ErrorCodeHelper.GetErrorMessage(addNewOrderResult);
                    await _pageDialogService.DisplayAlertAsync(AppResources._1014, errorMessage, "OK");
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
                await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1008, "OK");
            }
            finally
            {
                // Clears the in-flight flag for every path inside the try, including the early
                // return after a null account result.
                IsProcessingOrder = false;
            }

            return true;
        }


        private async void ClickMoneyTranferHistory()
        {
            await NavigationService.NavigateAsync(AppSettings.MoneyTransferHisPage);
        }

        /// <summary>
        /// While active, it subscribes to the App's ForceStartTimer message and reloads the limit
        /// immediately; IsRefreshData is set around each reload. On deactivation it unsubscribes,
        /// so an inactive page stops reloading on that message.
        /// </summary>
        private async void IsActiveChange()
        {
            if (IsActive)
            {
                MessagingCenter.Subscribe<App>(this, AppConstants.AppCenterConstants.ForceStartTimer, async sender =>
                {
                    IsRefreshData = true;
                    await GetMaxQuantity();
                    IsRefreshData = false;
                });
                IsRefreshData = true;
                await GetMaxQuantity();
                IsRefreshData = false;
            }
            else
            {
                MessagingCenter.Unsubscribe<App>(this, AppConstants.AppCenterConstants.ForceStartTimer);
            }
        }
    }
}

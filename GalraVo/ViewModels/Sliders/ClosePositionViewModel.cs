/*
 * Builds and sends close-position orders from a slider: positions are queued as PositionExtend
 * rows, priced from their stock's market session, then each is sent as an order. Rows enter
 * through ClosePosition(PositionsDto) for one position or ClosePositionAccountManagement for a
 * list; each sets the mode flag that decides whether a failed order also raises an alert.
 * OrderClosePositon checks the price and trading password, re-reads the price, and then calls
 * SendClosePosition for each row in turn. Services come from the app container in the constructor,
 * and whether the password entry is visible follows IsShowSendOrder and IsTypePasswordOneTime.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services;
using GalraVo.Services.Report;
using GalraVo.Services.Order;
using System.Collections.Generic;
using GalraVo.Models.Dto;
using System.Collections.ObjectModel;
using GalraVo.Services.Database;
using GalraVo.Resources;
using GalraVo.Services.Account;
using GalraVo.Helpers;
using GalraVo.Core;
using GalraVo.Models.StockGatewayModel;
using GalraVo.Models.Dto.Sliders;
using static GalraVo.Configurations.AppConstants;
using Xamarin.Forms.Xaml;

namespace GalraVo.ViewModels.Sliders
{
    public class ClosePositionViewModel : BindableBase
    {
        #region variable
        /// <summary>
        /// Last price text found by GetPrice; SetPriceType, CheckPriceType and OrderClosePositon's
        /// empty-price check all read it, and ResetData clears it.
        /// </summary>
        string _price;
        readonly INavigationService _navigationService;
        readonly IReportService _reportService;
        IDatabaseService _databaseService;
        IPageDialogService _pageDialogService;
        IOrderService _orderService;
        IAccountService _accountService;
        IPropertyService _propertyService;
        ObservableCollection<PositionExtend> listPosition;
        List<PositionDto> _listPositionAvail;
        bool isShowSendOrder;
        string password;
        AssetFutureDto assetFuture;
        /// <summary>
        /// True when rows came from the single ClosePosition, which makes SendClosePosition show an
        /// alert on a failed order; the list path and ResetData set it false.
        /// </summary>
        bool _isCheckListClosePosition;
        /// <summary>
        /// When true no password is needed: CheckPassWord returns true at once and
        /// IsVisiblePassword is false.
        /// </summary>
        bool _isTypePasswordOneTime;
        AccountInfo _accountInfo;
        string _sessionNo;
        string _clientCode;
        /// <summary>
        /// Starts true, so the place-order methods send app messages instead of navigating to
        /// PlaceOrderPage.
        /// </summary>
        private bool _isNotNotification = true;
        #endregion variable

        #region Public Properties
        public AssetFutureDto AssetFuture { get => assetFuture; set => SetProperty(ref assetFuture, value); }
        public List<PositionDto> ListPositionAvail
        {
            get => _listPositionAvail;
            set => SetProperty(ref _listPositionAvail, value);
        }
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }
        public bool IsShowSendOrder
        {
            get => isShowSendOrder;
            set
            {
                SetProperty(ref isShowSendOrder, value);
                // IsVisiblePassword is derived from this value, so its binding must be told it
                // changed.
                RaisePropertyChanged(nameof(IsVisiblePassword));
            }
        }

        public bool IsTypePasswordOneTime
        {
            get => _isTypePasswordOneTime;
            set
            {
                // The unfocus message goes out on every true assignment, even when the value does
                // not change.
                if (value)
                {
                    MessagingCenter.Send(App.Current as App, StatusEntryFocus.UnFocus);
                }

                if (SetProperty(ref _isTypePasswordOneTime, value))
                {
                    RaisePropertyChanged(nameof(IsVisiblePassword));
                }
            }
        }
        /// <summary>
        /// Example: one-time false and send-order shown gives true; either one-time true or
        /// send-order hidden gives false.
        /// </summary>
        public bool IsVisiblePassword => !IsTypePasswordOneTime && IsShowSendOrder;
        public ObservableCollection<PositionExtend> ListPosition
        {
            get => listPosition;
            set => SetProperty(ref listPosition, value);
        }

        public ICommand PlaceSellOrderCommand { get; set; }
        public ICommand PlaceBuyOrderCommand { get; set; }
        public AccountInfo AccountInfo
        {
            get => _accountInfo;
            set => SetProperty(ref _accountInfo, value);
        }

        public bool IsNotNotification
        {
            get => _isNotNotification;
            set => SetProperty(ref _isNotNotification, value);
        }
        #endregion Public Properties

        #region constructor
        public ClosePositionViewModel(
            INavigationService navigationService,
            IReportService reportService)
        {
            _navigationService = navigationService;
            _reportService = reportService;

            IsShowSendOrder = true;
            // Assigning false here does not send the unfocus message, which only fires for true.
            IsTypePasswordOneTime = false;

            // Must run before the property reads below, which use _propertyService set here.
            InstanceService();

            ListPosition = new ObservableCollection<PositionExtend>();
            ListPositionAvail = new List<PositionDto>();

            // Session token and client code are read once and cached; CheckPassWord,
            // UpdateTradingPasswordOneTime and SendClosePosition use these cached values, while
            // GetAccountInfo reads the token again.
            _sessionNo = _propertyService.GetValueAsync<string>("SessionToken");
            _clientCode = _propertyService.GetValueAsync<string>("ClientCode");
            PlaceSellOrderCommand = new DelegateCommand<PositionDto>(PlaceSellOrder);
            PlaceBuyOrderCommand = new DelegateCommand<PositionDto>(PlaceBuyOrder);
        }
        #endregion constructor
        /// <summary>
        /// Ignores a null row; otherwise passes the symbol, side SELL and the position-page flag
        /// either as a tab-change request plus a popup-close request, or as navigation parameters.
        /// Errors are tracked, not rethrown.
        /// </summary>
        public async void PlaceSellOrder(PositionDto obj)
        {
            try
            {
                if (obj != null)
                {
                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("STOCKCODE", obj.Symbol);
                    navigationParams.Add("BUYSELL", "SELL");
                    navigationParams.Add("IsPositionPage", true);


                    if (IsNotNotification == true)
                    {
                        MessagingCenter.Send(App.Current as App, TradingConstants.RequestChangeTabPlaceOrder, navigationParams);
                        MessagingCenter.Send(App.Current as App, TradingConstants.RequestDownPopup);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", navigationParams);
                    }
                }
             
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
        /// <summary>
        /// Same flow as PlaceSellOrder with side BUY.
        /// </summary>
        public async void PlaceBuyOrder(PositionDto obj)
        {
            try
            {
                if (obj != null)
                {
                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("STOCKCODE", obj.Symbol);
                    navigationParams.Add("BUYSELL", "BUY");
                    navigationParams.Add("IsPositionPage", true);
                    if (IsNotNotification == true)
                    {
                        MessagingCenter.Send(App.Current as App, TradingConstants.RequestChangeTabPlaceOrder, navigationParams);
                        MessagingCenter.Send(App.Current as App, TradingConstants.RequestDownPopup);
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("PlaceOrderPage", navigationParams);
                    }
                }
               
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Sets the one-time flag only when TradingPass1By1 is 0 and CheckPass2 is 1; for example 0
        /// and 1 gives true, while 1 and 1 gives false. A null result stores an account with both
        /// values 0 but leaves the flag as it was; an exception sets it false.
        /// </summary>
        public async Task GetAccountInfo()
        {

            try
            {
                var accountInfo = await _accountService.CheckAccountInfo(_propertyService.GetValueAsync<string>("SessionToken"), "");
                if (accountInfo != null)
                {
                    AccountInfo = accountInfo;
                    IsTypePasswordOneTime = AccountInfo?.TradingPass1By1 == 0 && AccountInfo?.CheckPass2 == 1;
                }
                else
                {
                    AccountInfo = new AccountInfo() { TradingPass1By1 = 0, CheckPass2 = 0 };
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                IsTypePasswordOneTime = false;
            }
        }

        /// <summary>
        /// Queues one row without clearing earlier ones. IsBuy is true when OpenBuy is 0, and
        /// Quantity is OpenSell unless that is 0: OpenBuy 0, OpenSell 5 gives a buy of "5"; OpenBuy
        /// 3, OpenSell 0 gives a sell of "3".
        /// </summary>
        public async void ClosePosition(PositionsDto position)
        {
            if (position == null)
            {
                return;
            }
            PositionExtend positionExtend = new PositionExtend
            {
                Symbol = position.StockCode,
                IsBuy = position.OpenBuy == 0,
                Quantity = position.OpenSell == 0 ? position.OpenBuy.ToString() : position.OpenSell.ToString()
            };
            ListPosition.Add(positionExtend);
            _isCheckListClosePosition = true;
            // The price found for the first row is written to every row.
            await SetPriceType(ListPosition?.FirstOrDefault()).ConfigureAwait(false);
        }

        public async Task<bool> ClosePosition()
        {
            return false;
        }

        /// <summary>
        /// Maps each position the same way as the single ClosePosition; a null or empty list adds
        /// nothing and leaves the mode flag and prices untouched.
        /// </summary>
        public async void ClosePositionAccountManagement(List<PositionsDto> listpositionExtend)
        {
            if (listpositionExtend != null && listpositionExtend.Any())
            {
                foreach (var item in listpositionExtend)
                {
                    PositionExtend positionExtend = new PositionExtend
                    {
                        Symbol = item.StockCode,
                        IsBuy = item.OpenBuy == 0,
                        Quantity = item.OpenSell == 0 ? item.OpenBuy.ToString() : item.OpenSell.ToString()
                    };
                    ListPosition.Add(positionExtend);

                }
                // In this mode a failed order only marks its row, without an alert.
                _isCheckListClosePosition = false;
                await SetPriceType(ListPosition?.FirstOrDefault()).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Stops overlapping loads: a call made while another is still awaiting returns at once.
        /// </summary>
        bool _isOnlyLoading;
        public async Task GetPositionAsync()
        {
            if (_isOnlyLoading)
            {
                return;
            }
            _isOnlyLoading = true;
            try
            {
                var assetFutureResult = await _reportService.GetAssetPositionAsync();
                // Called before the null check because GetAssetFuture handles a null result
                // itself.
                GetAssetFuture(assetFutureResult);
                if (assetFutureResult != null && assetFutureResult.ListSymbols != null)
                {
                    // Rows whose symbol contains "GB05" are left out of the available list.
                    ListPositionAvail = assetFutureResult.ListSymbols.Where(x=>!x.Symbol.Contains("GB05")).ToList();
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
            // Cleared after the try/catch, so a failed load does not block later calls.
            _isOnlyLoading = false;
        }

        /// <summary>
        /// Stops with an alert on an empty price, or on an empty password when one is required, and
        /// moves focus to the password entry in the second case. It then validates the password,
        /// hides the send panel, re-checks the price and sends the rows one at a time.
        /// </summary>
        public async Task OrderClosePositon()
        {
            if (ListPosition != null && ListPosition.Any())
            {
                if (string.IsNullOrEmpty(_price))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1189, "OK");
                    return;
                }
                if (!IsTypePasswordOneTime && string.IsNullOrEmpty(Password))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1190, "OK");
                    SetFocusPassWord();
                    return;
                }

                try
                {
                    if (!await CheckPassWord())
                    {
                        return;
                    }

                    // Happens before the price re-check, so the panel stays hidden even if that
                    // check fails; hiding it also hides the password entry.
                    IsShowSendOrder = false;
                    if (!await CheckPriceType(ListPosition?.FirstOrDefault()))
                    {
                        return;
                    }
                    foreach (var item in ListPosition)
                    {
                        await SendClosePosition(item);
                    }
                }
                catch (Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// Resolves the remaining services from the application's container; the constructor calls
        /// it before any of them is used.
        /// </summary>
        void InstanceService()
        {
            var app = Application.Current as App;
            _databaseService = app.Container.Resolve<IDatabaseService>();
            _pageDialogService = app.Container.Resolve<IPageDialogService>();
            _orderService = app.Container.Resolve<IOrderService>();
            _accountService = app.Container.Resolve<IAccountService>();
            _propertyService = app.Container.Resolve<IPropertyService>();
        }

        /// <summary>
        /// The price comes from the stock's TableSession through PriceHelper. If the row is null,
        /// the stock is not found or the lookup throws, the previous _price is returned unchanged.
        /// </summary>
        public async Task<string> GetPrice(PositionExtend position)
        {
            try
            {
                if (position != null)
                {
                    var stockInfoDto = await _databaseService.GetItemStockInfoAsync(position.Symbol, true);
                    if (stockInfoDto != null)
                    {
                        _price = PriceHelper.ConvertMarketStatusToPrice(stockInfoDto.TableSession);
                    }
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
            return _price;
        }

        /// <summary>
        /// Clears the password, price and mode flag, and resets each row's price, notification and
        /// error code, but keeps the rows themselves.
        /// </summary>
        public void ResetData()
        {
            try
            {
                IsShowSendOrder = true;
                _isCheckListClosePosition = false;
                Password = "";
                _price = "";
                foreach (var item in ListPosition)
                {
                    item.Price = _price;
                    item.Notification = "";
                    item.ErrorCode = 0;
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
        public void BackClosePosition()
        {
            IsShowSendOrder = false;
        }
        /// <summary>
        /// Order of outcomes: one-time mode gives true; an empty password gives false with no focus
        /// message; an empty client code skips validation and returns false with a focus message. A
        /// result of 1 gives true; any other result clears the password, shows an alert and
        /// requests focus.
        /// </summary>
        public async Task<bool> CheckPassWord()
        {
            if (IsTypePasswordOneTime)
            {
                return true;
            }
            if (string.IsNullOrEmpty(Password))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(_clientCode))
            {
                var checkPassWord = await _accountService.ValidateTradingPassword(_clientCode, Password);
                if (checkPassWord != null)
                {
                    if (checkPassWord.CheckTradingPassword == 1)
                    {
                        return true;
                    }
                    else
                    {
                        Password = "";
                        await _pageDialogService.DisplayAlertAsync(
                        AppResources._1001,
                        AppResources._1188,
                        "OK");
                    }
                }
            }
            MessagingCenter.Send(this, StatusEntryFocus.FocusPassword);
            return false;

        }

        /// <summary>
        /// Takes only the first asset; a null or empty asset list leaves AssetFuture as it was.
        /// </summary>
        void GetAssetFuture(AssetPositionDto asset)
        {
            if (asset != null && asset.ListAssets != null && asset.ListAssets.Any())
            {

                AssetFuture = asset.ListAssets.First();
            }

        }

        /// <summary>
        /// Runs after a successful order. It can turn one-time mode on under the same 0-and-1 rule
        /// as GetAccountInfo but never turns it off.
        /// </summary>
        async Task UpdateTradingPasswordOneTime()
        {
            var account = await _accountService.UpdateTradingPassOne(_sessionNo);
            if (account != null && account.TradingPass1By1 == 0 && account.CheckPass2 == 1)
            {
                IsTypePasswordOneTime = true;
            }
        }

        /// <summary>
        /// Focus is requested only while the password entry is visible.
        /// </summary>
        public void SetFocusPassWord()
        {
            if (IsVisiblePassword)
            {
                MessagingCenter.Send(this, StatusEntryFocus.FocusPassword);
            }
        }
        /// <summary>
        /// Shows the message for the row's error code; a code of 0 shows nothing.
        /// </summary>
        public async void ShowErrorMessage(PositionExtend position)
        {
            if (position.ErrorCode != 0)
            {
                await _pageDialogService.DisplayAlertAsync(
                        AppResources._1001,
                        await ErrorCodeHelper.GetErrorMessage(position.ErrorCode),
                        "OK");
            }
        }
        /// <summary>
        /// The price found for the given row is written to every queued row; a null row still
        /// writes the current _price.
        /// </summary>
        public async Task SetPriceType(PositionExtend position)
        {
            var maxPrice = await GetPrice(position);
            foreach (var item in ListPosition)
            {
                item.Price = maxPrice;
            }
        }
        /// <summary>
        /// Three cases. A fetched price equal to the row's price returns true. A different
        /// non-empty price is written to all rows and returns true: a row priced "P1" with fetched
        /// "P2" becomes "P2". An empty price shows an alert, writes it to the rows and returns
        /// false.
        /// </summary>
        public async Task<bool> CheckPriceType(PositionExtend position)
        {
            var maxPrice = await GetPrice(position);
            // A null fetched price compares as an empty string.
            if ((maxPrice ?? "").Equals(position.Price))
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(maxPrice))
            {
                foreach (var item in ListPosition)
                {
                    // _price is the same value GetPrice just returned.
                    item.Price = _price;
                }
                return true;
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync(
                       AppResources._1001,
                       AppResources._1259,
                       "OK");
                foreach (var item in ListPosition)
                {
                    item.Price = _price;
                }
                return false;
            }
        }

        /// <summary>
        /// A row whose stock is not found gets the failure note and no order is placed. Otherwise
        /// the order side follows IsBuy and uses the stock's ceiling price and the row's price; the
        /// returned code is stored on the row.
        /// </summary>
        public async Task SendClosePosition(PositionExtend item)
        {
            var stockInfoDto = await _databaseService.GetItemStockInfoAsync(item.Symbol, false);
            if (stockInfoDto == null)
            {
                item.Notification = AppResources._1179;
                return;
            }

            long _responseCode = await _orderService.PlaceOrder(item.IsBuy ? "BUY" : "SELL",
                   _clientCode,
                   item.Symbol,
                   item.Quantity,
                   stockInfoDto.CeilPrice,
                   item.Price);
            item.ErrorCode = _responseCode;
            // A non-zero code marks the row failed and raises an alert only in single-close mode.
            // A zero code marks success and refreshes the one-time password state.
            if (_responseCode != 0)
            {
                if (_isCheckListClosePosition)
                {
                    item.Notification = AppResources._1179;
                    await _pageDialogService.DisplayAlertAsync(
                        AppResources._1001,
                        await ErrorCodeHelper.GetErrorMessage(_responseCode),
                        "OK");
                }
                else
                {
                    item.Notification = AppResources._1179;
                }
            }
            else
            {
                item.Notification = AppResources._1180;
                await UpdateTradingPasswordOneTime();
            }
        }
    }
}

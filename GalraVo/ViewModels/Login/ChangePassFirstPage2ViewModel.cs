/*
 * Runs the forced password change shown on first login. OnNavigatedTo reads the client code,
 * language and session token, then asks the account service whether this is a first login and
 * whether the trading password section is shown. Execute validates the fields that
 * IsvisibleTradingPassView makes visible and hands control to CheckPass, which sends all six
 * values to the server. CheckPass treats code -123456 as an expired session and opens the login
 * page; code 0 clears the form and runs Logout; any other code shows the server message; a null
 * result shows a generic alert. The close command runs the same Logout.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.DependencyServices;
using GalraVo.Helpers;
using GalraVo.Resources;
using GalraVo.Services.Account;
using GalraVo.Services.Notification;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using GalraVo.Services.Database;
using RestSharp;

namespace GalraVo.ViewModels.Login
{
    /// <summary>
    /// Forced password change on first login. The trading password fields are shown only for some
    /// accounts; a successful change logs the user out.
    /// </summary>
    public class ChangePassFirstPage2ViewModel : ViewModelBase
    {
        private INavigationService _navigationService;
        private IPageDialogService _pageDialogService;
        private IAccountService _accountService;
        private IPropertyService _propertyService;

        private INotificationService _notificationService;

        private IDatabaseService _databaseService;
        /// <summary>
        /// Both values are filled in OnNavigatedTo and passed unchanged to CheckLoginFirst and
        /// ChangePasswordFirst.
        /// </summary>
        public string _sessionToken { get; set; }
        public string _clientCode { get; set; }

        /// <summary>
        /// The six IsViewPass flags all start true and change only through ViewPass, which flips
        /// one of them per call.
        /// </summary>
        private bool _isviewPass1 = true;
        public bool IsViewPass1
        {
            get => _isviewPass1;
            set => SetProperty(ref _isviewPass1, value);
        }

        private bool _isviewPass2 = true;
        public bool IsViewPass2
        {
            get => _isviewPass2;
            set => SetProperty(ref _isviewPass2, value);
        }

        private bool _isviewPass3 = true;
        public bool IsViewPass3
        {
            get => _isviewPass3;
            set => SetProperty(ref _isviewPass3, value);
        }

        private bool _isviewPass4 = true;
        public bool IsViewPass4
        {
            get => _isviewPass4;
            set => SetProperty(ref _isviewPass4, value);
        }

        private bool _isviewPass5 = true;
        public bool IsViewPass5
        {
            get => _isviewPass5;
            set => SetProperty(ref _isviewPass5, value);
        }

        private bool _isviewPass6 = true;
        public bool IsViewPass6
        {
            get => _isviewPass6;
            set => SetProperty(ref _isviewPass6, value);
        }

        private string _currentLoginPass;
        public string CurrentLoginPass
        {
            get => _currentLoginPass;
            set => SetProperty(ref _currentLoginPass, value);
        }

        private string _newLoginPass;
        public string NewLoginPass
        {
            get => _newLoginPass;
            set => SetProperty(ref _newLoginPass, value);
        }

        private string _currentTradePass;
        public string CurrentTradePass
        {
            get => _currentTradePass;
            set => SetProperty(ref _currentTradePass, value);
        }

        private string _newTradePass;
        public string NewTradePass
        {
            get => _newTradePass;
            set => SetProperty(ref _newTradePass, value);
        }

        private string _confrimNewLoginPass;
        public string ConfirmNewLoginPass
        {
            get => _confrimNewLoginPass;
            set => SetProperty(ref _confrimNewLoginPass, value);
        }

        private string _confirmNewtradePass;
        public string ConfirmNewTradePass
        {
            get => _confirmNewtradePass;
            set => SetProperty(ref _confirmNewtradePass, value);
        }

        /// <summary>
        /// Starts false, so Execute takes the login-only branch unless OnNavigatedTo has seen a
        /// first login with RsaToken not 1 and Areason not 0.
        /// </summary>
        private bool _isvisibleTradingPassView;
        public bool IsvisibleTradingPassView
        {
            get => _isvisibleTradingPassView;
            set => SetProperty(ref _isvisibleTradingPassView, value);
        }

        private bool _isAllowExitPage = true;
        public bool IsAllowExitPage
        {
            get => _isAllowExitPage;
            set => SetProperty(ref _isAllowExitPage, value);
        }

        /// <summary>
        /// Holds either "vi-VN" or "en-US" once OnNavigatedTo runs; CheckPass sends it with the
        /// change request.
        /// </summary>
        private string _currentLanguage;
        public string CurrentLanguage
        {
            get => _currentLanguage;
            set => SetProperty(ref _currentLanguage, value);
        }

        /// <summary>
        /// ClosePageCommand runs Logout, so closing this screen ends the session and resets
        /// navigation to the login page.
        /// </summary>
        public DelegateCommand ClosePageCommand { get; set; }
        public DelegateCommand<string> ViewPassCommand { get; set; }
        public DelegateCommand ExecuteCommand { get; set; }



        public ChangePassFirstPage2ViewModel(
            IPageDialogService pageService,
            INavigationService navigationService,
            IAccountService accountService,
            IPropertyService propertyService,
            INotificationService notificationService,
            IDatabaseService databaseService) : base(navigationService)
        {
            this._navigationService = navigationService;
            this._pageDialogService = pageService;
            this._accountService = accountService;
            this._propertyService = propertyService;
            this._notificationService = notificationService;
            this._databaseService = databaseService;

            ClosePageCommand = new DelegateCommand(Logout);
            ViewPassCommand = new DelegateCommand<string>(ViewPass);
            ExecuteCommand = new DelegateCommand(Execute);
        }

        /// <summary>
        /// This is async void, so the page can show and Execute can run before CheckLoginFirst
        /// answers; until then the trading section keeps its previous visibility.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);


            _clientCode = _propertyService.GetValueAsync<string>(AppConstants.AccountConstants.ClientCode);
            // Any language id other than the Vietnamese one is sent as "en-US"; no stored language is Vietnamese.
            CurrentLanguage = !_propertyService.Exists(AppConstants.AccountConstants.Language) || _propertyService.GetValueAsync<int>(AppConstants.AccountConstants.Language) == AppSettings.LanguageVI.Id ? "vi-VN" : "en-US";


            _sessionToken = await SecureStorage.GetAsync(AppConstants.AccountConstants.SessionToken);

            //checklogin first
            var result = await _accountService.CheckLoginFirst(_clientCode, _sessionToken);
            if(result !=null)
            {
                if (result.IsFirstLogin)
                {
                    // With RsaToken 1 or Areason 0 only the login password is changed. If the
                    // result is null or this is not a first login, the trading fields stay hidden,
                    // which is the default.
                    if (result.RsaToken == 1 || result.Areason == 0)
                    {
                        IsvisibleTradingPassView = false;
                    }
                    else
                    {
                        IsvisibleTradingPassView = true;
                    }
                }
            }           
        }

        /// <summary>
        /// Checks run in a fixed order: every visible field must be non-blank, then the login
        /// confirmation must match, then the trading confirmation. The first failure shows one
        /// alert and stops, so each tap gives at most one message.
        /// </summary>
        private async void Execute()
        {
            if (IsvisibleTradingPassView)
            {
                // Checking IsNullOrWhiteSpace already covers IsNullOrEmpty. Every shown field must
                // be filled, and the confirmations must match before the server is called.
                if (!string.IsNullOrWhiteSpace(CurrentLoginPass) && !string.IsNullOrEmpty(CurrentLoginPass) &&
                      !string.IsNullOrWhiteSpace(NewLoginPass) && !string.IsNullOrEmpty(NewLoginPass) &&
                      !string.IsNullOrWhiteSpace(ConfirmNewLoginPass) && !string.IsNullOrEmpty(ConfirmNewLoginPass) &&
                       !string.IsNullOrWhiteSpace(CurrentTradePass) && !string.IsNullOrEmpty(CurrentTradePass) &&
                       !string.IsNullOrWhiteSpace(NewTradePass) && !string.IsNullOrEmpty(NewTradePass) &&
                       !string.IsNullOrWhiteSpace(ConfirmNewTradePass) && !string.IsNullOrEmpty(ConfirmNewTradePass))
                {
                    // This is an ordinal, case-sensitive comparison, so "Abc1" against "abc1"
                    // counts as a mismatch and shows _1430.
                    if (ConfirmNewLoginPass == NewLoginPass)
                    {
                        // Checked only after the login pair matches, so a form where both pairs
                        // differ reports only _1430.
                        if (ConfirmNewTradePass == NewTradePass)
                        {
                            await CheckPass();
                        }
                        else
                        {
                            await _pageDialogService.DisplayAlertAsync(AppResources._1100, AppResources._1432, "OK");
                        }

                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1100, AppResources._1430, "OK");
                    }
                }
                else
                {
                    // _1431 is the alert for any blank field, in both branches.
                    await _pageDialogService.DisplayAlertAsync(AppResources._1100, AppResources._1431, "OK");
                }
            }
            else
            {
                // The trading fields are not checked here, even if they still hold text.
                if (!string.IsNullOrWhiteSpace(CurrentLoginPass) && !string.IsNullOrEmpty(CurrentLoginPass) &&
                     !string.IsNullOrWhiteSpace(NewLoginPass) && !string.IsNullOrEmpty(NewLoginPass) &&
                     !string.IsNullOrWhiteSpace(ConfirmNewLoginPass) && !string.IsNullOrEmpty(ConfirmNewLoginPass))
                {
                    if (ConfirmNewLoginPass == NewLoginPass)
                    {
                        await CheckPass();
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources._1100, AppResources._1430, "OK");
                    }
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1100, AppResources._1431, "OK");
                }
            }


        }



        /// <summary>
        /// Execute awaits this method. Logout inside it is async void, so CheckPass returns before
        /// stored data is cleared and the login page opens.
        /// </summary>
        public async Task CheckPass()
        {

            // The trading password arguments are null or stale when the trading section is hidden;
            // the service call receives them anyway.
            var result = await _accountService.ChangePasswordFirst(_clientCode, CurrentLoginPass, NewLoginPass, CurrentTradePass, NewTradePass, CurrentLanguage, _sessionToken);
            if (result != null)
            {
                // -123456 is treated as an expired session: the user is sent to the login page
                // instead of being shown the message.
                if (result.Code == -123456)
                {
                    // Both early returns drop the result without a message, because a session
                    // dialog or the login page is already showing.
                    if (ErrorCodeHelper.IsAppearingDialog)
                    {
                        return;
                    }

                    if (LoginPageViewModel.IsAppearingLogin)
                    {
                        return;
                    }

                    // The static flag stops other screens from opening a second session dialog; it
                    // has to be cleared on every exit path after this line.
                    ErrorCodeHelper.IsAppearingDialog = true;
                    // resultChoice is true for "OK" and false for the _1130 button. Both lead to
                    // the login page and differ only in the parameter passed to it.
                    var resultChoice = await _pageDialogService.DisplayAlertAsync(AppResources._1004, AppResources._1005,
                        "OK", AppResources._1130);

                    // When the popup ShovelHelper tracks is showing, navigation is abandoned and
                    // the flag is released.
                    if (ShovelHelper.IsShowPopupShovel)
                    {
                        ErrorCodeHelper.IsAppearingDialog = false;
                        return;
                    }

                    var param = new NavigationParameters();
                    // Any open popups are closed before the login page is pushed modally.
                    await _navigationService.ClearPopupStackAsync();
                    if (resultChoice)
                    {
                        // Carries the user's choice from the dialog to the login page.
                        param.Add(AppConstants.NavigationParameter.IsSessionExpired, true);
                    }
                    else
                    {
                        param.Add(AppConstants.NavigationParameter.IsSessionExpired, false);
                    }

                    await _navigationService.NavigateAsync(AppSettings.LoginPage, param, useModalNavigation: true);

                    // Released only after NavigateAsync returns, so other screens stay blocked
                    // while the login page opens.
                    ErrorCodeHelper.IsAppearingDialog = false;
                }

                else
                {
                    // Shown for every code except -123456, including success, so the server text
                    // is the only confirmation the user sees.
                    await _pageDialogService.DisplayAlertAsync(AppResources._1100, result.Message, "OK");
                    // Any code other than 0 just shows the server message and keeps the input.
                    if (result.Code == 0)
                    {
                        // Clears the six fields before Logout starts, since Logout is not awaited
                        // here.
                        ResetInputFiels();
                        Logout();
                    }
                }
            }
            else
            {
                // A null result from the service gives the generic _1046 alert and keeps what the
                // user typed.
                await _pageDialogService.DisplayAlertAsync(AppResources._1100, AppResources._1046, "OK");
            }
        }

        /// <summary>
        /// Parameters "1" to "5" flip the matching flag. Any other string, including null, flips
        /// IsViewPass6.
        /// </summary>
        private void ViewPass(string parameter)
        {
            if (parameter == "1")
            {
                IsViewPass1 = !IsViewPass1;
            }
            else if (parameter == "2")
            {
                IsViewPass2 = !IsViewPass2;
            }
            else if (parameter == "3")
            {
                IsViewPass3 = !IsViewPass3;
            }
            else if (parameter == "4")
            {
                IsViewPass4 = !IsViewPass4;
            }
            else if (parameter == "5")
            {
                IsViewPass5 = !IsViewPass5;
            }
            else
            {
                IsViewPass6 = !IsViewPass6;
            }
        }

        /// <summary>
        /// Sets empty strings, not null. Execute's IsNullOrWhiteSpace checks treat both alike, so a
        /// reset form fails validation.
        /// </summary>
        private void ResetInputFiels()
        {
            CurrentLoginPass = "";
            NewLoginPass = "";
            ConfirmNewLoginPass = "";
            CurrentTradePass = "";
            NewTradePass = "";
            ConfirmNewTradePass = "";
        }

        /// <summary>
        /// Shared by ClosePageCommand and a successful change. Local storage is cleared first, then
        /// the device id is updated, then navigation runs, and the server logout comes last.
        /// </summary>
        private async void Logout()
        {

            // Clears the stored credentials off the UI thread. With "remember login" on, the
            // client code is kept; the password is removed either way.
            await Task.Run(async () =>
            {
                if (!_propertyService.GetValueAsync<bool>(AppConstants.AccountConstants.RememberLogin))
                {
                    _propertyService.Remove(AppConstants.AccountConstants.ClientCode);
                }
                SecureStorage.Remove(AppConstants.AccountConstants.Password);


                // Resolved through the Xamarin.Forms DependencyService, so each platform supplies
                // its own ICredentialsService.
                DependencyService.Get<ICredentialsService>().DeleteDatacheckSession();
                _propertyService.Remove(AppConstants.AccountConstants.ClientName);
                // This removes a literal key from the property store. The SecureStorage token
                // under the AccountConstants key is a separate entry, removed at the end of this
                // method.
                _propertyService.Remove("SessionToken");
                _propertyService.Remove(AppSettings.MenuFavorite);
                // Awaited inside the awaited Task.Run, so these changes are saved before
                // navigation begins.
                await _propertyService.SavePropertiesAsync();
            });
            // Resets the first-login flag on the object returned by GetInstance.
            CountNotificationHelper.GetInstance().IsFirstLoginApp = false;
            // Sent with null after local data is cleared and before the login page opens.
            await _notificationService.UpdateDeviceID(null);
            NavigationParameters param = new NavigationParameters();
            param.Add("IsLogOut", 1);
            // Navigating with "/" resets the whole navigation stack to the login page.
            await _navigationService.NavigateAsync("/" + AppSettings.LoginPage, param);
            // The token is read after navigation but before it is removed, so the server logout
            // still gets it.
            var sessionToken = await SecureStorage.GetAsync(AppConstants.AccountConstants.SessionToken);
            await _accountService.LogOut(sessionToken);

            // Both secure entries are removed only after LogOut has been awaited.
            SecureStorage.Remove(AppConstants.AccountConstants.SessionToken);
            SecureStorage.Remove(AppConstants.AccountConstants.Jwt);
        }
    }
}

using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.DependencyServices;
using GalraVo.Helpers;
using GalraVo.Models.StockGatewayModel;
using GalraVo.Resources;
using GalraVo.Services.Account;
using GalraVo.Services.Notification;
using GalraVo.Services.Version;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Login
{
    /// <summary>
    /// The login form: checks the app version, logs in, saves what later calls read and opens the
    /// main page, the first-login password page, or the page whose session was lost.
    /// </summary>
    public class LoginPageViewModel : ViewModelBase
    {
        /// <summary>True while the login page is shown, so session-lost alerts don't stack on it.</summary>
        public static bool IsAppearingLogin;

        private readonly IAccountService _accountService;
        private readonly INotificationService _notificationService;
        private readonly IVersionService _versionService;
        private readonly IPropertyService _propertyService;
        private readonly IPageDialogService _pageDialogService;
        private readonly ICredentialsService _credentialsService;
        private bool _isSessionExpired;

        private string _clientCode;
        public string ClientCode
        {
            get => _clientCode;
            set => SetProperty(ref _clientCode, value);
        }

        private string _password;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        private bool _isViewPass = true;
        /// <summary>True while the password is hidden.</summary>
        public bool IsViewPass
        {
            get => _isViewPass;
            set
            {
                if (SetProperty(ref _isViewPass, value))
                    RaisePropertyChanged(nameof(LinkSvg));
            }
        }

        public string LinkSvg => IsViewPass
            ? "resource://GalraVo.Resources.Svg.icon_eye_view_private.svg"
            : "resource://GalraVo.Resources.Svg.icon_eye_view.svg";

        private bool _rememberLogin;
        public bool RememberLogin
        {
            get => _rememberLogin;
            set => SetProperty(ref _rememberLogin, value);
        }

        private string _language;
        /// <summary>The current language id, "1" Vietnamese or "2" English; its flag is hidden.</summary>
        public string Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }

        private bool _isShowLogin;
        public bool IsShowLogin
        {
            get => _isShowLogin;
            set => SetProperty(ref _isShowLogin, value);
        }

        private bool _isRunningActivity;
        public bool IsRunningActivity
        {
            get => _isRunningActivity;
            set => SetProperty(ref _isRunningActivity, value);
        }

        public DelegateCommand LoginCommand { get; }
        public DelegateCommand ViewPassCommand { get; }
        public DelegateCommand CheckRememberLoginCommand { get; }
        public DelegateCommand<string> ChangeLanguageCommand { get; }
        public DelegateCommand ForgotPasswordClickedCommand { get; }
        public DelegateCommand HelpClickedCommand { get; }
        public DelegateCommand RegisterClickedCommand { get; }

        public LoginPageViewModel(INavigationService navigationService, IAccountService accountService,
            INotificationService notificationService, IVersionService versionService, IPropertyService propertyService,
            IPageDialogService pageDialogService, ICredentialsService credentialsService) : base(navigationService)
        {
            _accountService = accountService;
            _notificationService = notificationService;
            _versionService = versionService;
            _propertyService = propertyService;
            _pageDialogService = pageDialogService;
            _credentialsService = credentialsService;

            LoginCommand = new DelegateCommand(async () => await Login());
            ViewPassCommand = new DelegateCommand(() => IsViewPass = !IsViewPass);
            CheckRememberLoginCommand = new DelegateCommand(() => RememberLogin = !RememberLogin);
            ChangeLanguageCommand = new DelegateCommand<string>(ChangeLanguage);
            ForgotPasswordClickedCommand = new DelegateCommand(() => Device.OpenUri(new Uri(AppSettings.ForgotPasswordUrl)));
            HelpClickedCommand = new DelegateCommand(() => Device.OpenUri(new Uri(AppSettings.HelpUrl)));
            RegisterClickedCommand = new DelegateCommand(() => Device.OpenUri(new Uri(AppSettings.RegisterUrl)));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsAppearingLogin = true;
            _isSessionExpired = parameters.ContainsKey(AppConstants.NavigationParameter.IsSessionExpired);
            Language = (_propertyService.Exists(AppConstants.AccountConstants.Language)
                ? _propertyService.GetValueAsync<int>(AppConstants.AccountConstants.Language)
                : AppSettings.LanguageVI.Id).ToString();
            RememberLogin = _propertyService.GetValueAsync<bool>(AppSettings.RememberLogin);
            if (RememberLogin)
            {
                ClientCode = _propertyService.GetValueAsync<string>("ClientCode");
                Password = await SecureStorage.GetAsync(AppConstants.AccountConstants.Password);
            }

            await CheckVersionHelper.CheckVersion(_versionService, NavigationService);
            IsShowLogin = !CheckVersionHelper.IsShowUpdatePopup;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            IsAppearingLogin = false;
        }

        private async Task Login()
        {
            if (IsRunningActivity || string.IsNullOrWhiteSpace(ClientCode) || string.IsNullOrEmpty(Password))
                return;
            IsRunningActivity = true;
            var app = Application.Current as App;
            app.IsStatusLogin = true;
            try
            {
                var account = await _accountService.LogIn(ClientCode.Trim().ToUpper(), Password);
                if (account == null || account.ErrorCode != 0 || string.IsNullOrEmpty(account.SessionToken))
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001,
                        string.IsNullOrEmpty(account?.ErrorMessage) ? AppResources._1008 : account.ErrorMessage, "OK");
                    return;
                }
                await SaveAccount(account);
                MessagingCenter.Send(this, AppConstants.ParameterConstant.IsLogin);
                await _notificationService.UpdateDeviceID(App.DeviceIdPlayer);

                var first = await _accountService.CheckLoginFirst(account.ClientCode, account.SessionToken);
                if (first != null && first.IsFirstLogin)
                    await NavigationService.NavigateAsync("ChangePassFirstPage2");
                else if (_isSessionExpired)
                    await NavigationService.GoBackAsync(new NavigationParameters { { AppSettings.RefreshPageAfterLostSession, true } });
                else
                    await NavigationService.NavigateAsync("/MainPage/NavigationPage/MainContentPage");
            }
            finally
            {
                app.IsStatusLogin = false;
                IsRunningActivity = false;
            }
        }

        /// <summary>
        /// Saves what later calls read: the tokens in secure storage, the client in the app's
        /// properties, and the same through the credentials service for the companion app.
        /// </summary>
        private async Task SaveAccount(AccountInfo account)
        {
            await SecureStorage.SetAsync(AppConstants.AccountConstants.Token, account.Token ?? "");
            await SecureStorage.SetAsync(AppConstants.AccountConstants.SessionToken, account.SessionToken);
            await SecureStorage.SetAsync(AppConstants.AccountConstants.Jwt, account.Jwt ?? "");
            if (RememberLogin)
                await SecureStorage.SetAsync(AppConstants.AccountConstants.Password, Password);

            _propertyService.SetValue("ClientCode", account.ClientCode);
            _propertyService.SetValue("ClientName", account.ClientName);
            _propertyService.SetValue("SessionToken", account.SessionToken);
            _propertyService.SetValue(AppSettings.RememberLogin, RememberLogin);
            await _propertyService.SavePropertiesAsync();

            _credentialsService.SaveSessionToken(account.SessionToken);
            _credentialsService.SaveJwtToken(account.Jwt);
            _credentialsService.SaveClientCode(account.ClientCode);
            _credentialsService.SaveClientName(account.ClientName);
            _credentialsService.SaveRemember(RememberLogin);
            if (RememberLogin)
                _credentialsService.SavePassWord(Password);
        }

        /// <summary>
        /// Switches the culture and saves the choice; the page is built again so its texts follow.
        /// </summary>
        private async void ChangeLanguage(string language)
        {
            var languageId = Convert.ToInt32(language);
            var culture = AppSettings.LanguageList.First(l => l.Id == languageId).CultureName;
            LocalizationResourceHelper.SetCulture(new CultureInfo(culture));
            _propertyService.SetValue(AppConstants.AccountConstants.Language, languageId);
            await _propertyService.SavePropertiesAsync();
            _credentialsService.SaveLanguage(languageId == AppSettings.LanguageVI.Id);
            await NavigationService.NavigateAsync("/LoginPage");
        }
    }
}

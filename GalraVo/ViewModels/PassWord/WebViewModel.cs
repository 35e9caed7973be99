/*
 * Loads an account web page into a web view, but only after the server confirms the session is
 * still alive, and sends the session token and language as cookies. Derived page models call the
 * two-argument OnNavigatedTo with a cookie kind and URL. That method checks the session,
 * subscribes to SessionLost, builds the cookies and sets UrlAccount last. A LoadWebviewComplete
 * message turns off the loading indicator, and leaving the page drops the SessionLost
 * subscription.
 */
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Services.Account;
using Prism.Navigation;
using System;
using System.Net;
using Xamarin.Forms;

namespace GalraVo.ViewModels.PassWord
{
    public class WebViewModel : ViewModelBase
    {
        private String _urlAccount;
        private bool _isLoading;
        protected IAccountService _accountService;
        protected IPropertyService _propertyService;
        /// <summary>
        /// Session token, read from stored properties on each navigation; both session checks and
        /// the session cookie use it.
        /// </summary>
        protected string _token;

        /// <summary>
        /// Cookie kind of the page being shown; ChangePassWordFirst skips every session check.
        /// </summary>
        private Configurations.AppSettings.WebCookies _cookieType;
        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }
        public String UrlAccount { get => _urlAccount; set => SetProperty(ref _urlAccount, value); }

        /// <summary>The session cookies the web view sends with the page.</summary>
        public CookieContainer Cookies { get => _cookies; set => SetProperty(ref _cookies, value); }
        private CookieContainer _cookies;

        public bool IsAliveSession { get; set; }

        public WebViewModel(INavigationService navigationService, IPropertyService propertyService, IAccountService accountService) : base(navigationService)
        {
            _accountService = accountService;
            _propertyService = propertyService;

            // Starts true so a spinner shows until LoadWebviewComplete arrives; if the session is
            // not alive, nothing clears it.
            IsLoading = true;
        }

        /// <summary>
        /// On each SessionLost message, re-checks the session, except for ChangePassWordFirst. It
        /// stops listening once the session is dead or the page is of that kind.
        /// </summary>
        private void RegisterCheckSession()
        {
            MessagingCenter.Subscribe<App>(this, Configurations.AppConstants.TradingConstants.SessionLost, async (session) =>
            {
                try
                {
                    if (_cookieType != Configurations.AppSettings.WebCookies.ChangePassWordFirst)
                    {
                        IsAliveSession = await _accountService.Check_Session(_token, string.Empty);
                    }

                    if (!IsAliveSession || _cookieType == Configurations.AppSettings.WebCookies.ChangePassWordFirst)
                    {
                        MessagingCenter.Unsubscribe<App>(this, Configurations.AppConstants.TradingConstants.SessionLost);
                    }
                }
                catch (Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                }
            });
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            MessagingCenter.Unsubscribe<App>(this, Configurations.AppConstants.TradingConstants.SessionLost);
        }

        /// <summary>
        /// This is async void, so callers can't await it, and the page may already be shown while
        /// the session check runs.
        /// </summary>
        public async void OnNavigatedTo(Configurations.AppSettings.WebCookies cookieType, string url)
        {
            _cookieType = cookieType;
            _token = _propertyService.GetValueAsync<string>(Configurations.AppConstants.ParameterConstant.SessionToken);

            if (cookieType != Configurations.AppSettings.WebCookies.ChangePassWordFirst)
            {
                try
                {
                    IsAliveSession = await _accountService.Check_Session(_token, string.Empty);
                }
                catch (Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                    IsAliveSession = false;
                }
            }
            else
            {
                // The first-password-change page is shown without a session check.
                IsAliveSession = true;
            }

            if (IsAliveSession)
            {
                try
                {
                    RegisterCheckSession();
                    Configurations.AppSettings.KindWebCook = cookieType;
                    // Clears the stored web-view cookies through the platform service before the
                    // new set is built.
                    DependencyService.Get<DependencyServices.IClearCookies>().Clear();
                    CookieCollection cookieCollection = new CookieCollection
                    {
                        new Cookie("aspfpt_sessiontoken", _token, "/", ".broker.example")
                    };
                    var language = "EN";

                    // Language is VN when the stored setting is empty or "1", and EN otherwise; a
                    // stored "2" gives EN.
                    if (string.IsNullOrEmpty(_propertyService.GetValueAsync<string>(Configurations.AppConstants.ParameterConstant.Language)) || _propertyService.GetValueAsync<string>(Configurations.AppConstants.ParameterConstant.Language) == "1")
                        language = "VN";

                    cookieCollection.Add(new Cookie("aspfpt_language", language, "/", ".broker.example"));

                    App.CookieCollection = cookieCollection;
                    var cookies = new CookieContainer();
                    cookies.Add(cookieCollection);
                    Cookies = cookies;

                    // Set after Cookies and App.CookieCollection are in place, so any load
                    // triggered by this change can find them.
                    UrlAccount = url;
                }
                catch (Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                }
                finally
                {
                    // Runs in finally, so the spinner still clears on load completion even if
                    // building the cookies threw.
                    MessagingCenter.Subscribe<App>(this, Configurations.AppConstants.TradingConstants.LoadWebviewComplete, (sender) =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

    }
}

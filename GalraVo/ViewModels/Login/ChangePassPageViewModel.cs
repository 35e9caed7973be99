/*
 * Shows the change-password page in a web view: after the base navigation handling, it passes the
 * change-password cookie setting and AppSettings.ChangePasswordMobileUrl to the base
 * WebViewModel's two-argument OnNavigatedTo.
 */
using GalraVo.ViewModels.PassWord;
using GalraVo.Configurations;
using GalraVo.Services.Account;
using GalraVo.Core;

using Prism.Navigation;

namespace GalraVo.ViewModels.Login
{
    public class ChangePassPageViewModel : WebViewModel
    {
        public ChangePassPageViewModel(INavigationService navigationService, IPropertyService propertyService, IAccountService accountService) : base(navigationService, propertyService, accountService)
        {

        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            OnNavigatedTo(AppSettings.WebCookies.ChangePassWord, AppSettings.ChangePasswordMobileUrl);
        }
    }
}

/*
 * Opens the change-password mobile page. After Prism's own navigation handling, it hands
 * WebViewModel the matching cookie kind and URL from AppSettings; that shared code then checks the
 * session, builds the cookies and sets the page URL.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Services.Account;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.ViewModels.PassWord
{
    public class ChangePasswordViewModel : WebViewModel
    {
        public ChangePasswordViewModel(INavigationService navigationService, IPropertyService propertyService, IAccountService accountService) : base(navigationService, propertyService, accountService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            OnNavigatedTo(Configurations.AppSettings.WebCookies.ChangePasswordMobile, Configurations.AppSettings.ChangePasswordMobileUrl);
        }
    }
}

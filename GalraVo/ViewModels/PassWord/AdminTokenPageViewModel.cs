/*
 * Opens the admin-token mobile page in the shared web view. After the base Prism navigation step,
 * it passes the admin-token cookie kind and URL from AppSettings to WebViewModel, which checks the
 * session, sets the cookies and loads the page.
 */
using GalraVo.Core;
using GalraVo.Services.Account;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.ViewModels.PassWord
{
    public class AdminTokenPageViewModel : WebViewModel
    {
        public AdminTokenPageViewModel(INavigationService navigationService, IPropertyService propertyService, IAccountService accountService) : base(navigationService, propertyService, accountService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            OnNavigatedTo(Configurations.AppSettings.WebCookies.AdminTokenMobile, Configurations.AppSettings.AdminTokenMobileUrl);

        }
    }
}

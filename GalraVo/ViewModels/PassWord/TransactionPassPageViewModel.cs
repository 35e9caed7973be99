/*
 * Opens the trading-password mobile page. After the base navigation step, it passes that page's
 * cookie kind and URL from AppSettings to WebViewModel, which checks the session, builds the
 * cookies and loads the page.
 */
using GalraVo.Core;
using GalraVo.Services.Account;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.ViewModels.PassWord
{
    public class TransactionPassPageViewModel : WebViewModel
    {
        public TransactionPassPageViewModel(INavigationService navigationService, IPropertyService propertyService, IAccountService accountService) : base(navigationService, propertyService, accountService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            OnNavigatedTo(Configurations.AppSettings.WebCookies.TransactionPassMobile, Configurations.AppSettings.TransactionPassMobileUrl);

        }
    }
}

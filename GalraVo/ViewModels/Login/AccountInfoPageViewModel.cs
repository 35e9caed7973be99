/*
 * Shows the account page in a web view: after the base navigation handling, it passes the account
 * cookie setting and a fixed mobile account address to the base WebViewModel's two-argument
 * OnNavigatedTo.
 */
using GalraVo.ViewModels.PassWord;
using GalraVo.Configurations;
using GalraVo.Services.Account;
using GalraVo.Core;

using Prism.Navigation;

namespace GalraVo.ViewModels.Login
{
    public class AccountInfoPageViewModel : WebViewModel
    {
        public AccountInfoPageViewModel(INavigationService navigationService, IPropertyService propertyService, IAccountService accountService) : base(navigationService, propertyService, accountService)
        {

        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            OnNavigatedTo(AppSettings.WebCookies.Accounts, "https://accounts.broker.example/home?s=70&d=mobile");
        }
    }
}

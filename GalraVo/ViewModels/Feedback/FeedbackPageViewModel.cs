/*
 * Opens the mobile account comment page through the inherited web view handling, passing the
 * comment cookie setting from the app settings.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Services.Account;
using GalraVo.ViewModels.PassWord;
using Prism.Navigation;

namespace GalraVo.ViewModels.Feedback
{
    public class FeedbackPageViewModel : WebViewModel
    {
        public FeedbackPageViewModel(INavigationService navigationService, IPropertyService propertyService,
            IAccountService accountService) : base(navigationService, propertyService, accountService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Runs after the base navigation handling and passes the cookie setting and page
            // address to the inherited overload.
            OnNavigatedTo(AppSettings.WebCookies.Comment,
                "https://accounts.broker.example/Account/Comment?d=mobile");
        }
    }
}

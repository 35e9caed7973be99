/*
 * Backs the network error popup, which keeps no state; arriving at it does nothing, not even the
 * base handling.
 */
using Prism.Navigation;

namespace GalraVo.ViewModels.Global
{
    public class NetworkErrorPopupPageViewModel : ViewModelBase
    {
        public NetworkErrorPopupPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
        }
    }
}

using Prism.Commands;
using Prism.Navigation;

namespace GalraVo.ViewModels.PassWord
{
    /// <summary>
    /// The password hub: each row opens its web page (login password, trading password, RSA token).
    /// </summary>
    public class SettingPassWordPageViewModel : ViewModelBase
    {
        public DelegateCommand<string> NavigationCommand { get; }

        public SettingPassWordPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            NavigationCommand = new DelegateCommand<string>(async page => await NavigationService.NavigateAsync(page));
        }
    }
}

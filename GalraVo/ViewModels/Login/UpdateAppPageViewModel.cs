using System.Threading.Tasks;
using GalraVo.Helpers;
using GalraVo.Services.Version;
using Prism.Commands;
using Prism.Navigation;

namespace GalraVo.ViewModels.Login
{
    /// <summary>
    /// The forced-update popup: its only button opens the app's page in the store. The popup
    /// stays, since the installed version is still too old.
    /// </summary>
    public class UpdateAppPageViewModel : ViewModelBase
    {
        private readonly IVersionService _versionService;

        public DelegateCommand UpdateAppCommand { get; }

        public UpdateAppPageViewModel(INavigationService navigationService, IVersionService versionService) : base(navigationService)
        {
            _versionService = versionService;
            UpdateAppCommand = new DelegateCommand(async () => await UpdateApp());
        }

        private async Task UpdateApp()
        {
            try
            {
                await _versionService.OpenStore();
            }
            catch (System.Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
    }
}

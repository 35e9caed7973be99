using GalraVo.DependencyServices;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Notificaton
{
    /// <summary>
    /// Notification settings: the switches show whether the phone lets the app post notifications
    /// and play their sound. The app cannot change either itself, so turning a switch opens the
    /// phone's settings for the app, and the switch goes back to what the phone says.
    /// </summary>
    public class SettingNotiPageViewModel : ViewModelBase
    {
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Set while the switches are given the phone's values: their StateChanged runs the
        /// commands then too, and that must not open the settings.
        /// </summary>
        private bool _isReadingSettings;

        private bool _isSwitchNotification;
        public bool IsSwitchNotification
        {
            get => _isSwitchNotification;
            set => SetProperty(ref _isSwitchNotification, value);
        }

        private bool _isSwitchSound;
        public bool IsSwitchSound
        {
            get => _isSwitchSound;
            set => SetProperty(ref _isSwitchSound, value);
        }

        public DelegateCommand OpenSettingAppCommand { get; }
        public DelegateCommand OpenSoundAppCommand { get; }

        public SettingNotiPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _settingsService = DependencyService.Get<ISettingsService>();
            OpenSettingAppCommand = new DelegateCommand(OpenSettings);
            OpenSoundAppCommand = new DelegateCommand(OpenSettings);
        }

        /// <summary>
        /// Read each time the page shows, so a change made in the phone's settings appears on
        /// return.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            ReadSettings();
        }

        private void ReadSettings()
        {
            _isReadingSettings = true;
            try
            {
                IsSwitchNotification = _settingsService.GetApplicationPermissionNotifications();
                IsSwitchSound = _settingsService.GetApplicationSoundNotifications();
            }
            finally
            {
                _isReadingSettings = false;
            }
        }

        private void OpenSettings()
        {
            if (_isReadingSettings)
            {
                return;
            }

            _settingsService.OpenSettings();
            // After the switch's own change has reached this view model, the switch shows the
            // phone's value again.
            Device.BeginInvokeOnMainThread(ReadSettings);
        }
    }
}

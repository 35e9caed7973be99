/*
 * Asks the version service for the latest app version on this platform and navigates to
 * UpdateAppPage when the comparison says the installed app is not current. Static flags keep
 * checks from overlapping. Nothing in this class clears IsShowUpdatePopup once it is set, so after
 * the update page opens every later check returns at once.
 */
using System;
using System.Threading.Tasks;
using static GalraVo.Configurations.AppConstants;
using GalraVo.DependencyServices;
using GalraVo.Services.Version;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.Helpers
{
    public class CheckVersionHelper
    {
        private static bool _isCheckVersion;
        private static int _numGetVersion;
        public static bool IsNotGetVersion;
        public static bool IsShowUpdatePopup;

        public static async Task CheckVersion(IVersionService versionService, INavigationService navigationService)
        {
            try
            {
                if (_isCheckVersion || IsShowUpdatePopup)
                    return;
                _isCheckVersion = true;
                var version = await GetVersion(versionService);

                // An empty result or 0 means no version is known, so nothing is shown.
                if (!string.IsNullOrEmpty(version) && version != "0")
                {
                    // A true comparison is taken to mean the installed version is current.
                    if (DependencyService.Get<IHandleLastestVersion>().CompareVersionNumber(version))
                    {
                        IsShowUpdatePopup = false;
                        _isCheckVersion = false;
                        return;
                    }

                    IsShowUpdatePopup = true;

                    MessagingCenter.Send((App)Application.Current, ParameterConstant.UnfocusEntry);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        navigationService.NavigateAsync("UpdateAppPage");
                    });
                }
            }
            catch (Exception e1)
            {
                CrashesHelper.TrackError(e1);
            }
            _isCheckVersion = false;
        }

        /// <summary>
        /// Retries recursively while the result is empty. With the counter starting at zero, up to
        /// six requests are made before IsNotGetVersion is set and null is returned. The counter is
        /// reset on either exit.
        /// </summary>
        private static async Task<string> GetVersion(IVersionService versionService)
        {
            var version = await versionService.GetVersion(Device.RuntimePlatform);
            if (string.IsNullOrEmpty(version))
            {
                if (_numGetVersion == 5)
                {
                    IsNotGetVersion = true;
                    _numGetVersion = 0;
                    return null;
                }

                _numGetVersion++;
                return await GetVersion(versionService);
            }
            IsNotGetVersion = false;
            _numGetVersion = 0;
            return version;
        }
    }
}

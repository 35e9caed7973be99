/*
 * Opens the app's settings and reports the notification-permission and sound flags as bools.
 */
namespace GalraVo.DependencyServices
{
    public interface ISettingsService
    {
        void OpenSettings();
        bool GetApplicationPermissionNotifications();
        bool GetApplicationSoundNotifications();
    }
}

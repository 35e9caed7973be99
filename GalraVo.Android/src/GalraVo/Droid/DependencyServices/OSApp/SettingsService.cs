using Android.App;
using Android.Content;
using GalraVo.DependencyServices;
using GalraVo.Droid.DependencyServices.OSApp;

[assembly: Xamarin.Forms.Dependency(typeof(SettingsService))]

namespace GalraVo.Droid.DependencyServices.OSApp
{
    /// <summary>
    /// The app's notification settings are the phone's: they are read from the notification
    /// manager and changed by the user on the phone's settings screen for the app.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        private static Context Context => Application.Context;

        private static NotificationManager NotificationManager =>
            (NotificationManager)Context.GetSystemService(Context.NotificationService);

        public void OpenSettings()
        {
            var intent = new Intent(Android.Provider.Settings.ActionAppNotificationSettings)
                .PutExtra(Android.Provider.Settings.ExtraAppPackage, Context.PackageName)
                .AddFlags(ActivityFlags.NewTask);
            Context.StartActivity(intent);
        }

        public bool GetApplicationPermissionNotifications() => NotificationManager.AreNotificationsEnabled();

        /// <summary>
        /// The notifications sound when they may show at the default importance or above (below
        /// it they arrive silently).
        /// </summary>
        public bool GetApplicationSoundNotifications() =>
            GetApplicationPermissionNotifications() && NotificationManager.Importance >= NotificationImportance.Default;
    }
}

// Stands in for the Android API (Mono.Android): android.provider.Settings, the names of the phone's settings screens and their extras.
namespace Android.Provider
{
    public static class Settings
    {
        /// <summary>The settings screen of one app's notifications (ExtraAppPackage names the app).</summary>
        public const string ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";

        public const string ExtraAppPackage = "android.provider.extra.APP_PACKAGE";
    }
}

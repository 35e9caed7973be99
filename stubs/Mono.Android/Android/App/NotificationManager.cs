// Stands in for the Android API (Mono.Android): android.app.NotificationManager, what the user lets the app's notifications do; a fresh phone lets them show and sound.
namespace Android.App
{
    public sealed class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Phone = new NotificationManager();

        private NotificationManager()
        {
        }

        /// <summary>The importance the user gives the app's notifications: Default, which shows them with their sound.</summary>
        public NotificationImportance Importance => NotificationImportance.Default;

        /// <summary>Whether the user lets the app post notifications: yes.</summary>
        public bool AreNotificationsEnabled() => true;
    }

    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }
}

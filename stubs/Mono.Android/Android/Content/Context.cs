// Stands in for the Android API (Mono.Android): android.content.Context, the app's access to its content resolver, files, package, system services and other activities on the phone.
using System;
using System.IO;

namespace Android.Content
{
    public abstract class Context
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        /// <summary>The app's package, as its manifest names it.</summary>
        internal const string AppPackageName = "com.fennevo.welvivel";

        private static readonly PM.PackageManager Packages = new PM.PackageManager();
        private ContentResolver _contentResolver;

        /// <summary>
        /// The phone's folder: $GALRAVO_PHONE_DIR, read at each use, or else
        /// &lt;LocalApplicationData&gt;/galravo-phone. Created when asked for.
        /// </summary>
        internal static string PhoneDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GALRAVO_PHONE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "galravo-phone");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public virtual ContentResolver ContentResolver => _contentResolver ??= new ContentResolver(this);

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual string PackageName => AppPackageName;

        public virtual PM.PackageManager PackageManager => Packages;

        /// <summary>The system service of that name (here only the input method and notification managers), or null.</summary>
        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == InputMethodService ? Android.Views.InputMethods.InputMethodManager.Phone
            : name == NotificationService ? Android.App.NotificationManager.Phone
            : (Java.Lang.Object)null;

        /// <summary>
        /// Starts the installed activity that handles the intent. Nothing is drawn: the phone writes
        /// what opens ("[phone] opens store: ...", "[phone] opens browser: ...", "[phone] opens settings: ...") to its screen, the
        /// console. Throws when no app on the phone handles the intent, as Android does.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            var target = PackageManager.Resolve(intent)
                ?? throw new ActivityNotFoundException("No Activity found to handle " + intent);
            Console.WriteLine("[phone] " + target.Opens);
        }

        /// <summary>The app's private files: &lt;phone&gt;/files, created when asked for.</summary>
        public virtual Java.IO.File FilesDir
        {
            get
            {
                var dir = Path.Combine(PhoneDirectory, "files");
                Directory.CreateDirectory(dir);
                return new Java.IO.File(dir);
            }
        }

        /// <summary>The file a database of that name lives in: &lt;phone&gt;/databases/&lt;name&gt;.</summary>
        public virtual Java.IO.File GetDatabasePath(string name) =>
            new Java.IO.File(Path.Combine(PhoneDirectory, "databases"), name);
    }
}

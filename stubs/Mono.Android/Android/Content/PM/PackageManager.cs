// Stands in for the Android API (Mono.Android): android.content.pm.PackageManager, the phone's installed apps: the app itself, the store, a browser and the settings app.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Android.Content.PM
{
    public class PackageManager
    {
        private static readonly ComponentName Store = new ComponentName("com.android.vending", "com.android.vending.AssetBrowserActivity");
        private static readonly ComponentName Browser = new ComponentName("com.android.chrome", "com.google.android.apps.chrome.Main");
        private static readonly ComponentName Settings = new ComponentName("com.android.settings", "com.android.settings.Settings$AppNotificationSettingsActivity");

        internal PackageManager()
        {
        }

        /// <summary>
        /// The app's own package only (its versionName is the main activity assembly's version);
        /// any other name throws, as for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Context.AppPackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = AppVersionName() };
        }

        /// <summary>
        /// The activity that handles the intent and what the phone shows when it starts, or null:
        /// store links (market://details?id=..., https://play.google.com/store/apps/...) open the
        /// store, other http(s) URLs the browser, an app's notification settings the settings app;
        /// no other app is installed.
        /// </summary>
        internal (ComponentName Component, string Opens)? Resolve(Intent intent)
        {
            if (intent.Action == Android.Provider.Settings.ActionAppNotificationSettings)
                return (Settings, "opens settings: notifications of " + (intent.GetStringExtra(Android.Provider.Settings.ExtraAppPackage) ?? "?"));
            var data = intent.Data;
            if (intent.Action != Intent.ActionView || data == null)
                return null;
            switch (data.Scheme)
            {
                case "market":
                    return (Store, "opens store: " + (QueryParameter(data, "id") ?? data.ToString()));
                case "http":
                case "https":
                    if (data.Authority == "play.google.com" && (data.Path ?? "").StartsWith("/store/apps"))
                        return (Store, "opens store: " + data);
                    return (Browser, "opens browser: " + data);
                default:
                    return null;
            }
        }

        private static string QueryParameter(Android.Net.Uri uri, string name) =>
            (uri.EncodedQuery ?? "").Split('&')
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .Where(pair => Android.Net.Uri.Decode(pair[0]) == name)
                .Select(pair => pair.Length > 1 ? Android.Net.Uri.Decode(pair[1]) : "")
                .FirstOrDefault();

        /// <summary>
        /// The app's versionName: the version of the assembly that holds its
        /// [Activity(MainLauncher = true)] class (the project's &lt;Version&gt;, without any
        /// "+commit" suffix), as Android reads it from the app's manifest; null when none is loaded.
        /// </summary>
        private static string AppVersionName()
        {
            var ownName = typeof(PackageManager).Assembly.GetName().Name;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.GetReferencedAssemblies().Any(r => r.Name == ownName))
                    continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                if (!types.Any(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true))
                    continue;
                var informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                return !string.IsNullOrEmpty(informational) ? informational.Split('+')[0] : assembly.GetName().Version?.ToString(3);
            }
            return null;
        }

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException() { }
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    /// <summary>What GetPackageInfo is to add to the package's info (the app asks for nothing more: 0).</summary>
    [Flags]
    public enum PackageInfoFlags
    {
    }
}

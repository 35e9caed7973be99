using System.Threading.Tasks;
using Android.Content;
using GalraVo.DependencyServices;
using GalraVo.Droid.DependencyServices.OSApp;
using Uri = global::Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(AppHandler))]

namespace GalraVo.Droid.DependencyServices.OSApp
{
    /// <summary>
    /// Opens the companion trading app through its URL scheme, or else its page in the Play Store.
    /// </summary>
    public class AppHandler : IAppHandler
    {
        /// <summary>The companion trading app, the one whose AccountProvider is AppSettings.TradingProviderPath.</summary>
        private const string CompanionPackageName = "com.fennevo.lorbetiav2";

        /// <summary>False, and nothing opens, when no app on the phone handles the uri (the companion app is not installed).</summary>
        public Task<bool> LaunchApp(string uri)
        {
            var activity = MainActivity.Instance;
            var intent = new Intent(Intent.ActionView, Uri.Parse(uri));
            if (intent.ResolveActivity(activity.PackageManager) == null)
                return Task.FromResult(false);
            activity.StartActivity(intent);
            return Task.FromResult(true);
        }

        /// <summary>Opens the companion app's page in the store.</summary>
        public Task LaunchStore()
        {
            OpenStorePage(CompanionPackageName);
            return Task.CompletedTask;
        }

        /// <summary>Opens the package's page in the Play Store app, or on the Play Store web site when the phone has no store app.</summary>
        internal static void OpenStorePage(string packageName)
        {
            var activity = MainActivity.Instance;
            var intent = new Intent(Intent.ActionView, Uri.Parse("market://details?id=" + packageName));
            if (intent.ResolveActivity(activity.PackageManager) == null)
                intent = new Intent(Intent.ActionView, Uri.Parse("https://play.google.com/store/apps/details?id=" + packageName));
            activity.StartActivity(intent);
        }
    }
}

using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using GalraVo.DependencyServices;
using GalraVo.Droid.DependencyServices.DeviceInfos;
using GalraVo.Droid.DependencyServices.OSApp;

[assembly: Xamarin.Forms.Dependency(typeof(HandleLastestVersion))]

namespace GalraVo.Droid.DependencyServices.DeviceInfos
{
    /// <summary>
    /// The installed version is the package's versionName. The latest version comes from the
    /// broker's version service (IVersionService), not from the store, so this class does not
    /// look it up.
    /// </summary>
    public class HandleLastestVersion : IHandleLastestVersion
    {
        private static Context Context => global::Android.App.Application.Context;

        public string InstalledVersionNumber => Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionName;

        public string GetInstalledVersionNumber() => InstalledVersionNumber;

        /// <summary>
        /// True when the installed version is the same as or newer than the given one, so no update
        /// is needed. The numbers are compared part by part (1.10.0 is newer than 1.9.2); a missing
        /// part counts as 0 and only the leading digits of a part count ("2-beta" is 2).
        /// </summary>
        public bool CompareVersionNumber(string versionNumberCompare)
        {
            var installed = Parts(InstalledVersionNumber);
            var other = Parts(versionNumberCompare);
            for (var i = 0; i < Math.Max(installed.Length, other.Length); i++)
            {
                var a = i < installed.Length ? installed[i] : 0;
                var b = i < other.Length ? other[i] : 0;
                if (a != b)
                    return a > b;
            }
            return true;
        }

        public Task<bool> IsUsingLatestVersion() => throw LatestVersionNotFromStore();

        public Task<string> GetLatestVersionNumber() => throw LatestVersionNotFromStore();

        public Task<string> GetLatestVersionNumber(string appName) => throw LatestVersionNotFromStore();

        public Task OpenAppInStore() => OpenAppInStore(Context.PackageName);

        /// <summary>On Android the app's name in the store is its package name.</summary>
        public Task OpenAppInStore(string appName)
        {
            AppHandler.OpenStorePage(appName);
            return Task.CompletedTask;
        }

        private static int[] Parts(string version) =>
            (version ?? "").Trim().Split('.')
                .Select(part => int.TryParse(new string(part.TakeWhile(char.IsDigit).ToArray()), out var n) ? n : 0)
                .ToArray();

        private static NotSupportedException LatestVersionNotFromStore() =>
            new NotSupportedException("The latest version is the version service's (IVersionService), not read from the store.");
    }
}

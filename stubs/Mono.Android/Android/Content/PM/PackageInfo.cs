// Stands in for the Android API (Mono.Android): android.content.pm.PackageInfo, what the manifest says of an installed package.
namespace Android.Content.PM
{
    public class PackageInfo
    {
        /// <summary>android:versionName, the version shown to the user (null when the manifest gives none).</summary>
        public string VersionName { get; set; }
    }
}

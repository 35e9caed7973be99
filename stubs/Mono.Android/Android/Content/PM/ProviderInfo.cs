// Stands in for the Android API (Mono.Android): android.content.pm.ProviderInfo, what the manifest says of a content provider.
namespace Android.Content.PM
{
    public class ProviderInfo
    {
        /// <summary>The provider's authorities, separated by ';'.</summary>
        public string Authority { get; set; }

        /// <summary>The provider class's name.</summary>
        public string Name { get; set; }

        public bool Exported { get; set; }
    }
}

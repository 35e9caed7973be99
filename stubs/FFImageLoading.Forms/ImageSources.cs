// Stands in for FFImageLoading.Forms.ImageSourceConverter and EmbeddedResourceImageSource: "resource://" names an embedded resource.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FFImageLoading.Forms
{
    public class EmbeddedResourceImageSource : ImageSource
    {
        internal const string Scheme = "resource";

        public EmbeddedResourceImageSource(Uri uri) => Uri = uri ?? throw new ArgumentNullException(nameof(uri));

        public Uri Uri { get; }

        // The resource name as written (Uri lower-cases its host).
        public override string ToString() => Uri.OriginalString;
    }

    [TypeConversion(typeof(ImageSource))]
    public class ImageSourceConverter : TypeConverter
    {
        public override ImageSource ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            if (!Uri.TryCreate(value, UriKind.Absolute, out var uri) || uri.Scheme == Uri.UriSchemeFile)
                return ImageSource.FromFile(value);
            return uri.Scheme == EmbeddedResourceImageSource.Scheme
                ? new EmbeddedResourceImageSource(uri)
                : ImageSource.FromUri(uri);
        }
    }
}

// Stands in for FFImageLoading.Svg.Forms.SvgCachedImage and SvgImageSource: an SVG image view and an SVG source that keeps its resource name.
using System.Reflection;
using System.Runtime.CompilerServices;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }

    public class SvgImageSource : ImageSource
    {
        public SvgImageSource(string resource, Assembly assembly)
        {
            Resource = resource;
            Assembly = assembly;
        }

        public string Resource { get; }

        public Assembly Assembly { get; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SvgImageSource FromResource(string resource, Assembly assembly = null) =>
            new SvgImageSource(resource, assembly ?? Assembly.GetCallingAssembly());

        public override string ToString() => "resource://" + Resource;
    }
}

// Stands in for the Android API (Mono.Android): android.app.Application, whose static Context is the app's one context.
using System.Threading;

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        private static Application _instance;

        /// <summary>The application context, created on first use.</summary>
        public static Android.Content.Context Context =>
            LazyInitializer.EnsureInitialized(ref _instance, () => new Application());

        public override Android.Content.Context ApplicationContext => this;
    }
}

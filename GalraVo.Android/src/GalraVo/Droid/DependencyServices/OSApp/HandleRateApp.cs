using GalraVo.DependencyServices;
using GalraVo.Droid.DependencyServices.OSApp;

[assembly: Xamarin.Forms.Dependency(typeof(HandleRateApp))]

namespace GalraVo.Droid.DependencyServices.OSApp
{
    /// <summary>
    /// Rating happens on the app's own store page.
    /// </summary>
    public class HandleRateApp : IHandleRateApp
    {
        public void RateApp() => AppHandler.OpenStorePage(global::Android.App.Application.Context.PackageName);
    }
}

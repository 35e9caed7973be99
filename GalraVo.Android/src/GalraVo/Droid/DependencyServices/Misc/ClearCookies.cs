using Android.Webkit;
using GalraVo.DependencyServices;
using GalraVo.Droid.DependencyServices.Misc;

[assembly: Xamarin.Forms.Dependency(typeof(ClearCookies))]

namespace GalraVo.Droid.DependencyServices.Misc
{
    /// <summary>
    /// Removes the cookies of the app's web views, so a web page gets only the cookies set for it next.
    /// </summary>
    public class ClearCookies : IClearCookies
    {
        public void Clear() => CookieManager.Instance.RemoveAllCookies(null);
    }
}

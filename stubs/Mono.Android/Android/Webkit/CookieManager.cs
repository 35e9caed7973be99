// Stands in for the Android API (Mono.Android): android.webkit.CookieManager, the web views' cookie store (empty: no native web view loads a page here).
namespace Android.Webkit
{
    public sealed class CookieManager
    {
        private CookieManager()
        {
        }

        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>Removes every cookie of the web views: the store is empty, so there is nothing to remove; the callback may be null.</summary>
        public void RemoveAllCookies(IValueCallback callback)
        {
        }
    }

    /// <summary>A callback handed a result (declared, not filled in: the app passes null).</summary>
    public interface IValueCallback
    {
    }
}

/*
 * A WebView subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace GalraVo.Models.Cookies
{
    public class CookieWebView : WebView
    {
        public CookieWebView()
        {
        }
    }
}

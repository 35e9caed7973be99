// Stands in for the Android API (Mono.Android): android.webkit.CookieManager, the web views' cookie store.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Webkit
{
    public sealed class CookieManager
    {
        private readonly Dictionary<string, Dictionary<string, string>> _byHost = new Dictionary<string, Dictionary<string, string>>();

        private CookieManager()
        {
        }

        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>Keeps one "name=value" cookie for the url's host.</summary>
        public void SetCookie(string url, string value)
        {
            var host = new Uri(url).Host;
            var pair = value.Split(';')[0].Split('=', 2);
            lock (_byHost)
            {
                if (!_byHost.TryGetValue(host, out var cookies))
                    _byHost[host] = cookies = new Dictionary<string, string>();
                cookies[pair[0].Trim()] = pair.Length > 1 ? pair[1].Trim() : "";
            }
        }

        /// <summary>The cookies a web view sends to the url, as a Cookie header ("a=1; b=2"), or null.</summary>
        public string GetCookie(string url)
        {
            lock (_byHost)
                return _byHost.TryGetValue(new Uri(url).Host, out var cookies) && cookies.Count > 0
                    ? string.Join("; ", cookies.Select(c => c.Key + "=" + c.Value))
                    : null;
        }

        /// <summary>Removes every cookie of the web views; the callback may be null.</summary>
        public void RemoveAllCookies(IValueCallback callback)
        {
            lock (_byHost)
                _byHost.Clear();
        }
    }

    /// <summary>A callback handed a result (declared, not filled in: the app passes null).</summary>
    public interface IValueCallback
    {
    }
}

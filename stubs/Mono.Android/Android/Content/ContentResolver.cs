// Stands in for the Android API (Mono.Android): android.content.ContentResolver, routing content://AUTHORITY/... to the provider attached for that authority.
using System;
using System.Collections.Generic;
using Android.Database;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public class ContentResolver
    {
        public const string SchemeContent = "content";

        private static readonly object Gate = new object();
        private static readonly Dictionary<string, ContentProvider> Providers = new Dictionary<string, ContentProvider>(StringComparer.Ordinal);
        private static readonly List<(Uri Uri, bool Descendants, ContentObserver Observer)> Observers = new List<(Uri, bool, ContentObserver)>();

        public ContentResolver(Context context) => Context = context;

        protected Context Context { get; }

        internal static void AddProvider(string authority, ContentProvider provider)
        {
            lock (Gate)
                Providers[authority] = provider;
        }

        private static ContentProvider Find(Uri uri)
        {
            if (uri == null)
                throw new NullReferenceException("uri");
            if (uri.Scheme != SchemeContent || uri.Authority == null)
                return null;
            lock (Gate)
                return Providers.TryGetValue(uri.Authority, out var provider) ? provider : null;
        }

        private static ContentProvider Require(Uri uri) =>
            Find(uri) ?? throw new Java.Lang.IllegalArgumentException("Unknown URL " + uri);

        /// <summary>Null when no provider serves the URI, as on Android.</summary>
        public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            Find(uri)?.Query(uri, projection, selection, selectionArgs, sortOrder);

        public Uri Insert(Uri url, ContentValues values) => Require(url).Insert(url, values);

        public int Update(Uri uri, ContentValues values, string where, string[] selectionArgs) =>
            Require(uri).Update(uri, values, where, selectionArgs);

        public int Delete(Uri url, string where, string[] selectionArgs) => Require(url).Delete(url, where, selectionArgs);

        public string GetType(Uri url) => Find(url)?.GetType(url);

        public void RegisterContentObserver(Uri uri, bool notifyForDescendants, ContentObserver observer)
        {
            lock (Gate)
                Observers.Add((uri, notifyForDescendants, observer));
        }

        public void UnregisterContentObserver(ContentObserver observer)
        {
            lock (Gate)
                Observers.RemoveAll(o => o.Observer == observer);
        }

        /// <summary>
        /// Tells, on the calling thread, each observer registered on this URI, on an ancestor of it
        /// (with notifyForDescendants) or on a descendant of it. The observer that made the change
        /// is told only if its DeliverSelfNotifications says so.
        /// </summary>
        public void NotifyChange(Uri uri, ContentObserver observer) => NotifyChange(uri, observer, true);

        public void NotifyChange(Uri uri, ContentObserver observer, bool syncToNetwork)
        {
            var changed = uri.ToString().TrimEnd('/');
            List<ContentObserver> toTell = new List<ContentObserver>();
            lock (Gate)
                foreach (var (registered, descendants, o) in Observers)
                {
                    var at = registered.ToString().TrimEnd('/');
                    bool match = at == changed || changed.StartsWith(at + "/") && descendants || at.StartsWith(changed + "/");
                    if (match && (o != observer || o.DeliverSelfNotifications()) && !toTell.Contains(o))
                        toTell.Add(o);
                }
            foreach (var o in toTell)
            {
                try { o.DispatchChange(o == observer, uri); }
                catch (Exception ex) { Console.Error.WriteLine("ContentObserver: " + ex); }
            }
        }
    }
}

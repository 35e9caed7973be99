// Stands in for the Android API (Mono.Android): android.content.ContentUris, row ids at the end of content URIs.
using Android.Net;

namespace Android.Content
{
    public static class ContentUris
    {
        public static Uri WithAppendedId(Uri contentUri, long id) =>
            Uri.WithAppendedPath(contentUri, id.ToString(System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>The last path segment as a number, or -1 when there is none.</summary>
        public static long ParseId(Uri contentUri)
        {
            var last = contentUri.LastPathSegment;
            return last == null ? -1 : long.Parse(last, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

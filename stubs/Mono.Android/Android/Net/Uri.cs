// Stands in for the Android API (Mono.Android): android.net.Uri, an immutable URI such as content://AUTHORITY/path.
using System.Collections.Generic;

namespace Android.Net
{
    public sealed class Uri
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
            string rest = text;
            int hash = rest.IndexOf('#');
            if (hash >= 0) { EncodedFragment = rest.Substring(hash + 1); rest = rest.Substring(0, hash); }
            int colon = rest.IndexOf(':');
            int firstSep = rest.IndexOfAny(new[] { '/', '?' });
            if (colon > 0 && (firstSep < 0 || colon < firstSep))
            {
                Scheme = rest.Substring(0, colon);
                rest = rest.Substring(colon + 1);
            }
            if (Scheme != null && !rest.StartsWith("/"))
                return; // opaque (mailto:x): no authority, path or query
            int question = rest.IndexOf('?');
            if (question >= 0) { EncodedQuery = rest.Substring(question + 1); rest = rest.Substring(0, question); }
            if (rest.StartsWith("//"))
            {
                int slash = rest.IndexOf('/', 2);
                EncodedAuthority = slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2);
                rest = slash < 0 ? "" : rest.Substring(slash);
            }
            EncodedPath = rest;
        }

        public static Uri Parse(string uriString) =>
            uriString == null ? throw new System.NullReferenceException("uriString") : new Uri(uriString);

        /// <summary>Appends one path segment, encoded, to the URI's path.</summary>
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) =>
            baseUri.WithEncodedPath((baseUri.EncodedPath ?? "").TrimEnd('/') + "/" + Encode(pathSegment));

        public static string Encode(string s) => s == null ? null : System.Uri.EscapeDataString(s);

        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public string Scheme { get; }
        public string EncodedAuthority { get; }
        public string EncodedPath { get; }
        public string EncodedQuery { get; }
        public string EncodedFragment { get; }

        public string Authority => Decode(EncodedAuthority);
        public string Path => Decode(EncodedPath);
        public string Query => Decode(EncodedQuery);
        public string Fragment => Decode(EncodedFragment);
        public bool IsHierarchical => Scheme == null || EncodedPath != null;

        public IList<string> PathSegments
        {
            get
            {
                var segments = new List<string>();
                foreach (var s in (EncodedPath ?? "").Split('/'))
                    if (s.Length > 0) segments.Add(Decode(s));
                return segments.AsReadOnly();
            }
        }

        public string LastPathSegment
        {
            get
            {
                var segments = PathSegments;
                return segments.Count == 0 ? null : segments[segments.Count - 1];
            }
        }

        internal Uri WithEncodedPath(string encodedPath) => new Uri(
            (Scheme != null ? Scheme + ":" : "") + (EncodedAuthority != null ? "//" + EncodedAuthority : "") + encodedPath
            + (EncodedQuery != null ? "?" + EncodedQuery : "") + (EncodedFragment != null ? "#" + EncodedFragment : ""));

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is Uri other && other._text == _text;

        public override int GetHashCode() => _text.GetHashCode();
    }
}

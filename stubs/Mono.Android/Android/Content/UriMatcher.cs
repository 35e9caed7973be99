// Stands in for the Android API (Mono.Android): android.content.UriMatcher; '*' matches one path segment, '#' a segment of digits.
using System.Collections.Generic;
using Android.Net;

namespace Android.Content
{
    public class UriMatcher
    {
        public const int NoMatch = -1;

        private readonly int _rootCode;
        private readonly List<(string Authority, string[] Segments, int Code)> _patterns = new List<(string, string[], int)>();

        public UriMatcher(int code) => _rootCode = code;

        public void AddURI(string authority, string path, int code)
        {
            var segments = string.IsNullOrEmpty(path) ? new string[0] : path.TrimStart('/').Split('/');
            _patterns.Add((authority, segments, code));
        }

        /// <summary>The code of the first pattern added that matches, else NoMatch.</summary>
        public int Match(Uri uri)
        {
            var segments = uri.PathSegments;
            if (segments.Count == 0 && uri.Authority == null)
                return _rootCode;
            foreach (var (authority, pattern, code) in _patterns)
            {
                if (!SegmentMatches(authority, uri.Authority) || pattern.Length != segments.Count)
                    continue;
                bool all = true;
                for (int i = 0; i < pattern.Length && all; i++)
                    all = SegmentMatches(pattern[i], segments[i]);
                if (all)
                    return code;
            }
            return NoMatch;
        }

        private static bool SegmentMatches(string pattern, string text)
        {
            if (text == null) return pattern == null;
            if (pattern == "*") return true;
            if (pattern == "#") return text.Length > 0 && IsDigits(text);
            return pattern == text;
        }

        private static bool IsDigits(string s)
        {
            foreach (var c in s)
                if (c < '0' || c > '9') return false;
            return true;
        }
    }
}

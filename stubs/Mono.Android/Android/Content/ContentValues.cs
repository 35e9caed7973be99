// Stands in for the Android API (Mono.Android): android.content.ContentValues, column name to value for an insert or update.
using System.Collections.Generic;
using System.Globalization;

namespace Android.Content
{
    public sealed class ContentValues
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ContentValues() { }

        public ContentValues(ContentValues from) => _values = new Dictionary<string, object>(from._values);

        public int Size() => _values.Count;

        public void Put(string key, string value) => _values[key] = value;
        public void Put(string key, int value) => _values[key] = value;
        public void Put(string key, long value) => _values[key] = value;
        public void Put(string key, bool value) => _values[key] = value;
        public void Put(string key, double value) => _values[key] = value;
        public void Put(string key, byte[] value) => _values[key] = value;
        public void PutNull(string key) => _values[key] = null;

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public void Remove(string key) => _values.Remove(key);

        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;

        public string GetAsString(string key)
        {
            var v = Get(key);
            return v switch
            {
                null => null,
                bool b => b ? "true" : "false",
                System.IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => v.ToString(),
            };
        }

        public ICollection<string> KeySet() => _values.Keys;

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var key in _values.Keys)
                parts.Add(key + "=" + GetAsString(key));
            return string.Join(" ", parts);
        }
    }
}

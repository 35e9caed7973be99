// Stands in for Prism's navigation parameters, result and lifecycle interfaces (Prism.Common.ParametersBase, Prism.Navigation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Prism.Common;

namespace Prism.Common
{
    /// <summary>Key/value pairs in the order added (a key may repeat); "a=b&amp;c=d" reads into it.</summary>
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase()
        {
        }

        protected ParametersBase(string query)
        {
            foreach (var pair in (query ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(at < 0 ? pair : pair.Substring(0, at));
                Add(key, at < 0 ? null : Uri.UnescapeDataString(pair.Substring(at + 1).Replace('+', ' ')));
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public IEnumerable<T> GetValues<T>(string key) =>
            _entries.Where(e => e.Key == key).Select(e => TryConvert(e.Value, out T value) ? value : default).ToList();

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
                if (entry.Key == key)
                    return TryConvert(entry.Value, out value);
            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() =>
            string.Join("&", _entries.Select(e => Uri.EscapeDataString(e.Key) + "=" + Uri.EscapeDataString(Convert.ToString(e.Value, CultureInfo.InvariantCulture) ?? "")));

        private static bool TryConvert<T>(object value, out T result)
        {
            result = default;
            if (value == null)
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            if (value is T typed)
            {
                result = typed;
                return true;
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum)
                    result = (T)(value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, value));
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                    result = (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                else
                    return false;
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string key] { get; }
        int Count { get; }
        IEnumerable<string> Keys { get; }
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        IEnumerable<T> GetValues<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        public NavigationParameters()
        {
        }

        public NavigationParameters(string query) : base(query)
        {
        }
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>Called on a new page and its view model once they are made, before they are shown.</summary>
    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    /// <summary>Called on a page and its view model when the page is removed for good.</summary>
    public interface IDestructible
    {
        void Destroy();
    }
}

// Stands in for Xamarin.Essentials.SecureStorage: a JSON file securestorage.json in the phone's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly object Gate = new object();

        public static Task<string> GetAsync(string key)
        {
            CheckKey(key);
            lock (Gate)
                return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            CheckKey(key);
            if (value == null) throw new ArgumentNullException(nameof(value));
            Update(values => { values[key] = value; return true; });
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            CheckKey(key);
            return Update(values => values.Remove(key));
        }

        public static void RemoveAll() => Update(values => { values.Clear(); return true; });

        static void CheckKey(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentNullException(nameof(key));
        }

        static bool Update(Func<Dictionary<string, string>, bool> change)
        {
            lock (Gate)
            {
                var values = Load();
                if (!change(values)) return false;
                var file = PhoneFolder.PathOf("securestorage.json");
                var temp = file + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(values));
                File.Move(temp, file, true);
                return true;
            }
        }

        static Dictionary<string, string> Load()
        {
            var file = PhoneFolder.PathOf("securestorage.json");
            if (!File.Exists(file)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>();
        }
    }
}

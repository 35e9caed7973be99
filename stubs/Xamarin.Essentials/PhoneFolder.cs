// Stands in for the phone's private app folder that Xamarin.Essentials keeps its files in.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    static class PhoneFolder
    {
        // GALRAVO_PHONE_DIR, read at each use; created when needed.
        public static string PathOf(string fileName)
        {
            var dir = Environment.GetEnvironmentVariable("GALRAVO_PHONE_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "galravo-phone");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, fileName);
        }
    }
}

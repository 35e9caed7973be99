// Stands in for Microsoft.AppCenter.AppCenter: a fixed install id per phone, kept in the phone's folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly object Gate = new object();
        static string appSecret;
        static Type[] services = Array.Empty<Type>();

        public static bool Configured => appSecret != null;

        // Nothing is sent anywhere: the call is only recorded.
        public static void Start(string appSecret, params Type[] services)
        {
            AppCenter.appSecret = appSecret ?? string.Empty;
            AppCenter.services = services ?? Array.Empty<Type>();
        }

        public static Task<Guid?> GetInstallIdAsync()
        {
            lock (Gate)
            {
                var file = PhoneFile("appcenter-installid");
                if (File.Exists(file) && Guid.TryParse(File.ReadAllText(file).Trim(), out var id))
                    return Task.FromResult<Guid?>(id);
                id = Guid.NewGuid();
                File.WriteAllText(file, id.ToString());
                return Task.FromResult<Guid?>(id);
            }
        }

        // The phone's folder: GALRAVO_PHONE_DIR, read at each use; created when needed.
        static string PhoneFile(string name)
        {
            var dir = Environment.GetEnvironmentVariable("GALRAVO_PHONE_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "galravo-phone");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }
    }
}

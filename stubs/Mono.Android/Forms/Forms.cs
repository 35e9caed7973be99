// Stands in for Xamarin.Forms' Android platform: Forms.Init gives Xamarin.Forms the phone's main thread, timers and device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            var looper = Looper.MainLooper ?? Looper.PrepareMainLooper();
            Device.PlatformServices = new AndroidPlatformServices(looper);
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertiesDeserializer>();
            Registrar.RegisterAll(new Type[0]);
            Platform.Android.Platform.Attach(looper);
            IsInitialized = true;
        }

        private sealed class AndroidPlatformServices : IPlatformServices
        {
            private static readonly HttpClient Http = new HttpClient();
            private readonly Looper _looper;

            public AndroidPlatformServices(Looper looper) => _looper = looper;

            public bool IsInvokeRequired => !_looper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => _looper.Post(action);

            public Ticker CreateTicker() => new LooperTicker(_looper);

            public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) =>
                string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: case NamedSize.Header: return 20;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                Http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorageFile();

            public void OpenUriAction(Uri uri) => Console.WriteLine("[phone] opens browser: " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => _looper.Post(() =>
                {
                    if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else timer.Dispose();
                }), null, interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => Console.WriteLine("[phone] the app closes");

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));
        }

        private sealed class LooperTicker : Ticker
        {
            private readonly Looper _looper;
            private Timer _timer;

            public LooperTicker(Looper looper) => _looper = looper;

            protected override void EnableTimer() =>
                _timer = new Timer(_ => _looper.Post(() => SendSignals(16)), null, 16, 16);

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private sealed class AndroidDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);

            public override Size ScaledScreenSize => new Size(360, 780);

            public override double ScalingFactor => 3;
        }

        // The app's own storage, a folder of the phone's folder, as Android gives each app (UriImageSource keeps its cache there).
        private sealed class AppStorageFile : IIsolatedStorageFile
        {
            private static string Root => Path.Combine(global::Android.App.Application.Context.FilesDir.AbsolutePath, "isolated");

            private static string Full(string path) => Path.Combine(Root, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    
        // Application.Properties, kept in the phone's folder as Android keeps them in the app's storage.
        private sealed class PropertiesDeserializer : IDeserializer
        {
            private static string StorePath => Path.Combine(global::Android.App.Application.Context.FilesDir.AbsolutePath, "PropertyStore.forms");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                IDictionary<string, object> properties = new Dictionary<string, object>();
                if (File.Exists(StorePath))
                {
                    using (var stream = File.OpenRead(StorePath))
                        properties = (IDictionary<string, object>)Serializer().ReadObject(stream);
                }
                return Task.FromResult(properties);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                using (var stream = File.Create(StorePath))
                    Serializer().WriteObject(stream, new Dictionary<string, object>(properties));
                return Task.CompletedTask;
            }

            private static DataContractSerializer Serializer() => new DataContractSerializer(typeof(Dictionary<string, object>));
        }
    }
}

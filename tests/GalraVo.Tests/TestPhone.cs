using System;
using System.IO;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using PhoneStub;
using ServerStub;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>The stand-in servers on a free loopback port, seeded afresh from data.json.</summary>
    public class TestBackend : IDisposable
    {
        public const string User = "058C000123", Password = "123456", TradingPassword = "654321";
        public const string FirstLoginUser = "058C000456", FirstLoginPassword = "abc123";

        private readonly WebApplication _server;

        /// <param name="before">Admin calls made on the server before the app starts.</param>
        public TestBackend(params string[] before)
        {
            _server = StandInServer.StartAsync("http://127.0.0.1:0", priceClockSeconds: 0, log: false).GetAwaiter().GetResult();
            Address = StandInServer.Address(_server);
            foreach (var call in before)
                Admin(call);
            Folder = Path.Combine(Path.GetTempPath(), "galravo-test-" + Guid.NewGuid().ToString("N"));
        }

        public string Address { get; }

        /// <summary>The phone's own folder, kept across restarts of the app.</summary>
        public string Folder { get; }

        public State Server => StandInServer.StateOf(_server);

        /// <summary>Calls one of the server's admin endpoints, e.g. "maintenance?on=1".</summary>
        public void Admin(string call)
        {
            using var http = new HttpClient();
            http.PostAsync(Address + "/_admin/" + call, null).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }

        /// <summary>The same user logs in on another device, so the server drops this phone's session.</summary>
        public void LogInElsewhere()
        {
            using var http = new HttpClient();
            var form = new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> { { "LoginName", User }, { "Password", Password } });
            http.PostAsync(Address + "/stock-gateway.example/sg/api/gateway/v1/account/login", form).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }

        public virtual void Dispose()
        {
            _server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// The app on the phone program in its own process (DESIGN.md §4), driven as a user drives it:
    /// type, tap, read the screen.
    /// </summary>
    public sealed class TestDevice : TestBackend
    {
        public TestDevice(params string[] before) : base(before)
        {
            Phone = new PhoneProcess(Address, Folder);
        }

        public PhoneProcess Phone { get; private set; }

        public string Screen() => Phone.Screen();

        /// <summary>Logs in on the login page as a user would.</summary>
        public string LogIn(string user = User, string password = Password)
        {
            Phone.Type("UserEntry", user);
            Phone.Type("PasswordEntry", password);
            var screen = Phone.Tap(Phone.LastScreen.Contains("\"Log in\"") ? "Log in" : "Đăng nhập");
            // The login page stays while the login runs (a spinner, then the next page or an alert).
            for (var i = 0; i < 20 && screen.Contains("[ActivityIndicator] running") && !screen.Contains("!! alert"); i++)
                screen = Phone.Wait(0.5);
            return screen;
        }

        /// <summary>Closes the app and starts it again on the same phone.</summary>
        public string Restart()
        {
            Phone.Dispose();
            Phone = new PhoneProcess(Address, Folder);
            return Phone.LastScreen;
        }

        public override void Dispose()
        {
            Phone.Dispose();
            base.Dispose();
        }
    }

    /// <summary>The app on the phone class in the test's own process, for tests that reach its services.</summary>
    public sealed class TestPhone : TestBackend
    {
        public TestPhone()
        {
            Environment.SetEnvironmentVariable("GALRAVO_SERVER", Address);
            Environment.SetEnvironmentVariable("GALRAVO_PHONE_DIR", Folder);
            Phone = Phone.Start();
        }

        public Phone Phone { get; }

        public string Screen() => Phone.Screen();

        public void LogIn(string user = User, string password = Password)
        {
            Phone.Type("UserEntry", user);
            Phone.Type("PasswordEntry", password);
            Phone.Tap("Đăng nhập");
        }

        public override void Dispose()
        {
            // Its popups close as when the app's process ends, so no popup's timer outlives this app.
            Phone.Run(async () => await Prism.Navigation.PopupExtensions.ClearPopupStackAsync(((App)Xamarin.Forms.Application.Current).NavigationNoti));
            Phone.Close();
            base.Dispose();
        }

        public T Resolve<T>() => Phone.Call(() => Prism.Ioc.IContainerProviderExtensions.Resolve<T>(((App)Xamarin.Forms.Application.Current).Container));
    }

    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using PhoneStub;
using ServerStub;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>
    /// The stand-in servers on a free loopback port and the app on the phone of DESIGN.md §4, with a
    /// fresh phone folder, as a user finds them after installing the app.
    /// </summary>
    public sealed class TestPhone : IDisposable
    {
        public const string User = "058C000123", Password = "123456", TradingPassword = "654321";
        public const string FirstLoginUser = "058C000456", FirstLoginPassword = "abc123";

        private readonly WebApplication _server;

        public TestPhone(string phoneFolder = null)
        {
            _server = StandInServer.StartAsync("http://127.0.0.1:0", priceClockSeconds: 0, log: false).GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("GALRAVO_SERVER", StandInServer.Address(_server));
            Folder = phoneFolder ?? Path.Combine(Path.GetTempPath(), "galravo-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GALRAVO_PHONE_DIR", Folder);
            Phone = Phone.Start();
        }

        public Phone Phone { get; }

        public string Folder { get; }

        public State Server => StandInServer.StateOf(_server);

        public string Screen() => Phone.Screen();

        /// <summary>Calls one of the server's admin endpoints, e.g. "maintenance?on=1".</summary>
        public void Admin(string call)
        {
            using var http = new HttpClient();
            http.PostAsync(StandInServer.Address(_server) + "/_admin/" + call, null).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        }

        /// <summary>Logs in on the login page as a user would.</summary>
        public void LogIn(string user = User, string password = Password)
        {
            Phone.Type("UserEntry", user);
            Phone.Type("PasswordEntry", password);
            Phone.Tap(Phone.Screen().Contains("\"Log in\"") ? "Log in" : "Đăng nhập");
        }

        public T Resolve<T>() => Phone.Call(() => Prism.Ioc.IContainerProviderExtensions.Resolve<T>(((App)Xamarin.Forms.Application.Current).Container));

        public void Dispose()
        {
            _server.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }
}

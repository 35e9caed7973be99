// The phone's network: every HTTP request of the app goes to the stand-in server named by GALRAVO_SERVER.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;

namespace PhoneStub
{
    public sealed class Network : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private static Network _instance;
        private int _inFlight;

        private Network()
        {
        }

        /// <summary>The server every request goes to, as GALRAVO_SERVER names it when the phone starts.</summary>
        public static Uri Server { get; private set; }

        /// <summary>Requests sent and not yet answered.</summary>
        public static int InFlight => _instance == null ? 0 : Volatile.Read(ref _instance._inFlight);

        public static void Route()
        {
            Server = new Uri((Environment.GetEnvironmentVariable("GALRAVO_SERVER") ?? "http://127.0.0.1:5080").TrimEnd('/') + "/");
            if (_instance != null)
                return;
            _instance = new Network();
            DiagnosticListener.AllListeners.Subscribe(_instance);
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            var request = e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value) as HttpRequestMessage;
            switch (e.Key)
            {
                case "System.Net.Http.HttpRequestOut.Start":
                    Interlocked.Increment(ref _inFlight);
                    if (request != null && request.RequestUri.Host != Server.Host)
                        request.RequestUri = new Uri(Server, request.RequestUri.Host + request.RequestUri.PathAndQuery);
                    break;
                case "System.Net.Http.HttpRequestOut.Stop":
                    Interlocked.Decrement(ref _inFlight);
                    break;
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }
}

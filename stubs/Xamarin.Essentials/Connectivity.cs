// Stands in for Xamarin.Essentials.Connectivity: the phone's network, which the phone can switch off and on.
using System;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        static readonly object Gate = new object();
        static NetworkAccess access = NetworkAccess.Internet;

        public static NetworkAccess NetworkAccess
        {
            get { lock (Gate) return access; }
        }

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        // The phone's switch: raises ConnectivityChanged when the access changes.
        public static void SetNetworkAccess(NetworkAccess value)
        {
            lock (Gate)
            {
                if (access == value) return;
                access = value;
            }
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
        }
    }
}

/*
 * Reports whether Xamarin.Essentials sees full internet access. Constrained, local-only or no
 * access all count as not ready, and the second overload also hands back the observed state.
 */
using GalraVo.Core;
using Xamarin.Essentials;

namespace GalraVo.Infrastructure
{
    public static class NetworkStateMonitor
    {
        public static bool NetworkIsReady()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
        public static bool NetworkIsReady(out NetworkAccess networkAccess)
        {
            networkAccess = Connectivity.NetworkAccess;
            return networkAccess == NetworkAccess.Internet;
        }
    }
}

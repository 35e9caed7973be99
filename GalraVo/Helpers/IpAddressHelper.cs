using System;
using System.Threading.Tasks;

namespace GalraVo.Helpers
{
    public static class IpAddressHelper
    {
        public static string IpAddress = "0.0.0.0";

        /// <summary>
        /// Returns the static value as set elsewhere, defaulting to 0.0.0.0.
        /// </summary>
        public static async Task<string> GetClientIpAddressAsync()
        {
            try
            {
                return IpAddress;
            }
            catch (Exception)
            {
                return "0.0.0.0";
            }
        }
    }
}

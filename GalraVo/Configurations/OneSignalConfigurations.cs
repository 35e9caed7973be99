/*
 * Keeps two OneSignal app id strings in static fields; AppID returns AppId_Pro.
 */
namespace GalraVo.Configurations
{
    public class OneSignalConfigurations
    {
        private static string AppId_Dev = "YOUR_ONESIGNAL_DEV_APP_ID";
        private static string AppId_Pro = "YOUR_ONESIGNAL_PRODUCTION_APP_ID";

        internal static string AppID => AppId_Pro;

        public OneSignalConfigurations()
        {
        }
    }
}

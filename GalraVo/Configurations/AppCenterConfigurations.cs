namespace GalraVo.Configurations
{
    /// <summary>
    /// This class to set up the app center keys for each platform
    /// * iOS and Android
    /// </summary>
    static class AppCenterConfigurations
    {
        /// <summary>
        /// The iOS application secret Development key used for authenticate with the app center while using a Development environment.
        /// </summary>
        const string iOSAppSecret_DEVELOPMENT = @"ios=<APPCENTER_IOS_SECRET_DEVELOPMENT>;";

        /// <summary>
        /// The Android application secret Development key used for authenticate with the app center while using a Development environment.
        /// </summary>
        const string AndroidAppSecret_DEVELOPMENT = @"android=<APPCENTER_ANDROID_SECRET_DEVELOPMENT>;";

        /// <summary>
        /// The iOS application secret Release key used for authenticate with the app center while using a Release environment.
        /// </summary>
        const string iOSAppSecret_PRODUCTION = @"ios=<APPCENTER_IOS_SECRET_PRODUCTION>;";

        /// <summary>
        /// The Android application secret Release key used for authenticate with the app center while using a Release environment.
        /// </summary>
        const string AndroidAppSecret_PRODUCTION = @"android=<APPCENTER_ANDROID_SECRET_PRODUCTION>;";

        //=========================================================================================================
        // Getters
        //=========================================================================================================
        
        /// <summary>
        /// Gets the appcenter app iOS Release secret key.
        /// </summary>
        internal static string iOSAppSecret => iOSAppSecret_PRODUCTION;

        /// <summary>
        /// Gets the appcenter app Android Release secret key.
        /// </summary>
        internal static string AndroidAppSecret => AndroidAppSecret_PRODUCTION;
    }
}

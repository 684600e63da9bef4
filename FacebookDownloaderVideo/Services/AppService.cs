/*
 * Gathers app-wide constants: display, package and database names, Android and iOS ad unit
 * identifiers, and App Center and OneSignal keys per platform, with a Pages enum naming screens
 * and popups.
 */
namespace FacebookDownloaderVideo.Services
{
    public static class AppService
    {
        /// <summary>
        /// Const values are copied into calling code at compile time, so other assemblies must be
        /// rebuilt after a change.
        /// </summary>
        public const string AppName = "FB download video";
        public const string PackNameApp = "com.peltaren.facebookdownloadervideo";
        public const string DBName = "fbDownloadVideo";

        public const string AdAppId_Droid = "YOUR_ADMOB_APP_ID";
        public const string AdBannerId_Droid = "YOUR_ADMOB_BANNER_ID";
        public const string AdIntersitialId_Droid = "YOUR_ADMOB_INTERSTITIAL_ID";
        public const string AdNativeId_Droid = "YOUR_ADMOB_NATIVE_ID";
        public const string AdNativeId_Video_Droid = "YOUR_ADMOB_NATIVE_VIDEO_ID";

        //https://appcenter.ms
        public const string AppCenterId_Droid = "";
        //https://app.onesignal.com/
        public const string OneSignalId_Droid = "";

        public const string AdAppId_iOS = "";
        public const string AdBannerId_iOS = "";
        public const string AdIntersitialId_iOS = "";
        public const string AdNativeId_iOS = "";

        //https://appcenter.ms
        public const string AppCenterId_iOS = "";
        //https://app.onesignal.com/
        public const string OneSignalId_iOS = "";
    }

    /// <summary>
    /// Members take implicit values 0 to 3 in declaration order, so reordering them changes their
    /// numbers.
    /// </summary>
    public enum Pages
    {
        VideoInfoPopup,
        PlayerPage,
        MenuDownloadPopup,
        TutorialPage
    }
}

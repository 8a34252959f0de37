/*
 * Constants for the ads module: the resource path and menu name of the ads settings files, keys
 * for click counts, default wait times and error messages.
 */
namespace Wellano.Xeno.Ads
{
    public static class AdsDef
    {
        public const string FILE_NAME_ADS_SETTINGS = "AdsSettings";
        public const string FILE_NAME_ADS_DEBUG_SETTINGS = "AdsSettingsDebug";
        /// <summary>
        /// Each path is the settings root joined directly to the file name, with no separator added
        /// here.
        /// </summary>
        public const string PATH_RESOURCES_ADS_SETTINGS = CoreDef.PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_ADS_SETTINGS;
        public const string PATH_RESOURCES_ADS_DEBUG_SETTINGS = CoreDef.PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_ADS_DEBUG_SETTINGS;
        public const string MENU_NAME_ADS_SETTINGS = CoreDef.MENU_NAME_SETTINGS_ROOT + FILE_NAME_ADS_SETTINGS;
        public const string KEY_NUM_CLICK_INTERSTITIAL = "num_click_interstitial";
        public const string KEY_NUM_CLICK_REWARD_BASED_VIDEO = "num_click_reward_based_video";
        /// <summary>
        /// These are the default waitTime values of WaitReady on IInterstitial and
        /// IRewardBasedVideo, so they are baked into each call site at compile time.
        /// </summary>
        public const float ADMOB_INTERSTITIAL_WAIT_TIME = 3.0f;
        public const float ADMOB_REWARD_BASED_VIDEO_WAIT_TIME = 3.0f;

        public const string ERROR_SET_VISIBLE_WITHOUT_BANNER = "Banner が存在しない状態で表示非表示を変更しようとしました.";
        public const string ERROR_UNSUPPORTED_PLATFORM = "サポートしてないプラットフォームで Ads を使用しています";
    }
}

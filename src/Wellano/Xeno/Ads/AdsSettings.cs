/*
 * ScriptableObject asset, created from the editor menu, that holds the ad configuration. For each
 * ad format it has an AdMedia choice plus Android and iOS unit IDs; it also holds the Admob app
 * IDs, the IronSource app keys and an optional IronSource events prefab. AdsBehaviour loads it
 * from Resources, and the Construct use cases read the AdMedia fields to pick implementations.
 */
using UnityEngine;
using Wellano.Drive;

namespace Wellano.Xeno.Ads
{
    [CreateAssetMenu(fileName = AdsDef.FILE_NAME_ADS_SETTINGS, menuName = AdsDef.MENU_NAME_ADS_SETTINGS)]
    public class AdsSettings : ScriptableObject
    {
        [Header("Admob")]
        public string androidAdmobAppId;
        public string iOSAdmobAppId;
        
        [Header("IronSource")]
        public GameObject prefabIronSourceEvents;
        public string androidIronSourceAppKey;
        public string iOSIronSourceAppKey;
        
        [Header("Banner")]
        public AdMedia adMediaBanner;
        public string androidBannerUnitId;
        public string iOSBannerUnitId;
        
        [Header("Rectangle")]
        public AdMedia adMediaRectangle;
        public string androidRectangleUnitId;
        public string iOSRectangleUnitId;
        
        [Header("Interstitial")]
        public AdMedia adMediaInterstitial;
        public string androidInterstitialUnitId;
        public string iOSInterstitialUnitId;

        [Header("RewardBasedVideo")]
        public AdMedia adMediaRewardBasedVideo;
        public string androidRewardBasedVideoUnitId;
        public string iOSRewardBasedVideoUnitId;

        /// <summary>
        /// Returns the Android field on every platform; none of the getters here read the iOS
        /// fields.
        /// </summary>
        public string GetAdmobAppId()
        {
            return androidAdmobAppId;
        }
        
        /// <summary>
        /// Returns the Android IronSource app key, which BannerIronSource passes to
        /// IronSource.Agent.init.
        /// </summary>
        public string GetIronSourceAppId()
        {
            return androidIronSourceAppKey;
        }
        
        public string GetAdmobUnitId(AdType adType)
        {
            switch (adType)
            {
                case AdType.Banner:
                    return androidBannerUnitId;
                case AdType.Rectangle:
                    return androidRectangleUnitId;
                case AdType.Interstitial:
                    return androidInterstitialUnitId;
                case AdType.RewardBasedVideo:
                    return androidRewardBasedVideoUnitId;
            }

            // Any AdType without a case gets an empty string.
            return string.Empty;
        }
    }
}

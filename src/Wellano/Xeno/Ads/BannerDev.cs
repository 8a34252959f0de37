/*
 * No-op banner used when the configured media has no implementation. Every call does nothing, so
 * AdStateCurrent stays None.
 */
using Wellano.Xeno.Domain;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class BannerDev : Banner
    {
        public override void Create(AdBannerPosition position)
        {
        }

        public override void Destroy()
        {
        }
        
        public override void Load()
        {
            
        }

        public override void Show()
        {
        }
        
        public override void Hide()
        {
        }
    }
}

/*
 * Registers the IInterstitial implementation named by adMediaInterstitial and creates it; unlike
 * banners, Create takes no position. AdMedia.None registers and creates nothing, and any other
 * value without a case gets InterstitialDev.
 */
using Wellano.Xeno.Domain;
using Wellano.Drive;

namespace Wellano.Xeno.Ads
{
    public class ConstructInterstitial : ConstructAds
    {
        public override void Construct()
        {
            var settings = domain.adsSettings.Value;
            switch (settings.adMediaInterstitial)
            {
                case AdMedia.Admob:
                    domain.Add<IInterstitial, InterstitialAdmob>();
                    break;
                case AdMedia.IronSource:
                    domain.Add<IInterstitial, InterstitialIronSource>();
                    break;
            }

            if (settings.adMediaInterstitial != AdMedia.None)
            {
                if(!domain.Has<IInterstitial>())
                {
                    domain.Add<IInterstitial, InterstitialDev>();
                }

                domain.Get<IInterstitial>().Create();
            }
        }
    }
}

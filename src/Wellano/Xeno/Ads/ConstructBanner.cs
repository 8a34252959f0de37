/*
 * Registers the IBanner implementation named by adMediaBanner and creates it at the bottom of the
 * screen. AdMedia.None registers and creates nothing, and any other value without a case gets
 * BannerDev.
 */
using Wellano.Xeno.Domain;
using Wellano.Drive;

namespace Wellano.Xeno.Ads
{
    public class ConstructBanner : ConstructAds
    {
        public override void Construct()
        {
            var settings = domain.adsSettings.Value;
            switch (settings.adMediaBanner)
            {
                case AdMedia.Admob:
                    domain.Add<IBanner, BannerAdmob>();
                    break;
                case AdMedia.IronSource:
                    domain.Add<IBanner, BannerIronSource>();
                    break;
            }

            if (settings.adMediaBanner != AdMedia.None)
            {
                if(!domain.Has<IBanner>())
                {
                    domain.Add<IBanner, BannerDev>();
                }

                domain.Get<IBanner>().Create(AdBannerPosition.Bottom);
            }
        }
    }
}

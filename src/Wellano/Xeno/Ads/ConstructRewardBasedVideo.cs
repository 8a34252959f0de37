/*
 * Registers the IRewardBasedVideo implementation named by adMediaRewardBasedVideo, Admob or
 * IronSource, and creates it. AdMedia.None registers and creates nothing, and any other value
 * without a case gets RewardBasedVideoDev.
 */
using Wellano.Xeno.Domain;
using Wellano.Drive;

namespace Wellano.Xeno.Ads
{
    public class ConstructRewardBasedVideo : ConstructAds
    {
        public override void Construct()
        {
            var settings = domain.adsSettings.Value;
            switch (settings.adMediaRewardBasedVideo)
            {
                case AdMedia.Admob:
                    domain.Add<IRewardBasedVideo, RewardBasedVideoAdmob>();
                    break;
                case AdMedia.IronSource:
                    domain.Add<IRewardBasedVideo, RewardBasedVideoIronSource>();
                    break;
            }

            if (settings.adMediaRewardBasedVideo != AdMedia.None)
            {
                if(!domain.Has<IRewardBasedVideo>())
                {
                    domain.Add<IRewardBasedVideo, RewardBasedVideoDev>();
                }

                domain.Get<IRewardBasedVideo>().Create();
            }
        }
    }
}

/*
 * Plays rewarded videos through ironSource. Create ties the SDK's static rewarded-video events to
 * the shared RewardBasedVideo handlers and initialises the SDK for rewarded video with the app id.
 * Readiness comes from the availability event rather than a load callback, and ShowLoaded plays
 * the video when the base Show finds it Ready.
 */
using Wellano.Xeno.Domain;

namespace Wellano.Xeno.Ads
{
    public class RewardBasedVideoIronSource : RewardBasedVideo
    {
        public override void Create()
        {
            unitId = domain.adsSettings.Value.GetIronSourceAppId();

            // Availability also changes while a video shows and after it closes; only a pending
            // load is answered by it.
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += (bool available) =>
            {
                if (AdStateCurrent != AdState.Loading)
                {
                    return;
                }

                if (available)
                {
                    OnLoaded();
                }
                else
                {
                    OnFailedToLoad();
                }
            };
            // OnFailedToLoad sets Failed, which ends WaitClosed with IsRewarded still false and
            // lets the next Load retry.
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += (IronSourceError error) =>
            {
                OnFailedToLoad();
            };
            IronSourceEvents.onRewardedVideoAdOpenedEvent += () =>
            {
                OnOpened();
            };
            // The placement is ignored; any reward sets IsRewarded.
            IronSourceEvents.onRewardedVideoAdRewardedEvent += (IronSourcePlacement placement) =>
            {
                OnRewarded();
            };
            IronSourceEvents.onRewardedVideoAdClosedEvent += () =>
            {
                OnClosed();
            };
            IronSource.Agent.init(unitId, IronSourceAdUnits.REWARDED_VIDEO);
        }

        /// <summary>
        /// ironSource loads videos by itself, so a video already available is Ready at once.
        /// </summary>
        public override void Load()
        {
            if (AdStateCurrent == AdState.None || AdStateCurrent == AdState.Failed || AdStateCurrent == AdState.Closed)
            {
                if (IronSource.Agent.isRewardedVideoAvailable())
                {
                    // Example: Show is called in Closed with a video available. Load sets Ready
                    // here, so ShowAsync's wait for Ready is already met and the video plays.
                    OnLoaded();
                    return;
                }

                IronSource.Agent.loadRewardedVideo();
                AdStateCurrent = AdState.Loading;
            }
        }

        protected override void ShowLoaded()
        {
            IronSource.Agent.showRewardedVideo();
        }
    }
}

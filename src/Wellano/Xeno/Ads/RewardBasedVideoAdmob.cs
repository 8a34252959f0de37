/*
 * Plays Admob rewarded videos through the plugin's single RewardBasedVideoAd. Create ties its
 * events to the shared RewardBasedVideo handlers, Load requests a video for the rewarded unit id,
 * and ShowLoaded plays it once the base Show finds the state Ready.
 */
using Wellano.Xeno.Domain;
using GoogleMobileAds.Api;

namespace Wellano.Xeno.Ads
{
    public class RewardBasedVideoAdmob : RewardBasedVideo
    {
        protected RewardBasedVideoAd rewardBasedVideo;

        /// <summary>
        /// The plugin has one rewarded video object, so its handlers are added once here.
        /// </summary>
        public override void Create()
        {
            unitId = domain.adsSettings.Value.GetAdmobUnitId(AdType.RewardBasedVideo);
            rewardBasedVideo = RewardBasedVideoAd.Instance;

            rewardBasedVideo.OnAdLoaded += (sender, e) =>
            {
                OnLoaded();
            };
            rewardBasedVideo.OnAdFailedToLoad += (sender, e) =>
            {
                OnFailedToLoad();
            };
            rewardBasedVideo.OnAdOpening += (sender, e) =>
            {
                OnOpened();
            };
            rewardBasedVideo.OnAdRewarded += (sender, e) =>
            {
                OnRewarded();
            };
            rewardBasedVideo.OnAdClosed += (sender, e) =>
            {
                OnClosed();
            };
            rewardBasedVideo.OnAdLeavingApplication += (sender, e) =>
            {
                OnLeaveApplicationWhenAdsClick();
            };
        }

        public override void Load()
        {
            // Only from None, Failed or Closed; a pending or ready video is kept.
            if (AdStateCurrent == AdState.None || AdStateCurrent == AdState.Failed || AdStateCurrent == AdState.Closed)
            {
                var request = new AdRequest.Builder();
                rewardBasedVideo.LoadAd(request.Build(), unitId);
                // Loading keeps the base Show from calling Load again. OnAdLoaded then moves the
                // state to Ready, and the waiting coroutine shows the video.
                AdStateCurrent = AdState.Loading;
            }
        }

        protected override void ShowLoaded()
        {
            rewardBasedVideo.Show();
        }
    }
}

/*
 * Admob banner built on a BannerView, and Create must run first. Create builds the view at the
 * given position and wires its loaded, failed and leaving events to the base callbacks. Show
 * displays the banner at once when it is Ready; otherwise it loads and starts ShowAsync, which
 * calls Show again once Ready. Hide cancels a pending show and marks the state Failed, so the next
 * Load sends a fresh request.
 */
using Wellano.Xeno.Domain;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class BannerAdmob : Banner
    {
        public BannerView bannerView;

        public override void Create(AdBannerPosition position)
        {
            unitId = domain.adsSettings.Value.GetAdmobUnitId(AdType.Banner);
            bannerView = new BannerView(unitId, AdSize.Banner, ConvertToAdPosition(position));

            bannerView.OnAdLoaded += (sender, e) =>
            {
                OnLoaded();
            };
            bannerView.OnAdFailedToLoad += (sender, e) =>
            {
                OnFailedToLoad();
            };
            bannerView.OnAdLeavingApplication += (sender, e) =>
            {
                OnLeaveApplicationWhenAdsClick();
            };
        }

        public override void Destroy()
        {
            // Hide runs first so a pending ShowAsync stops before the view is destroyed. State
            // None then lets a later Load request again.
            Hide();
            bannerView.Destroy();
            AdStateCurrent = AdState.None;
        }

        public override void Load()
        {
            // Only None or Failed trigger a request. Calls made while Loading or Ready are
            // ignored.
            if (AdStateCurrent == AdState.None || AdStateCurrent == AdState.Failed)
            {
                var request = new AdRequest.Builder();
                bannerView.LoadAd(request.Build());

                AdStateCurrent = AdState.Loading;
            }
        }

        public override void Show()
        {
            if(bannerView == null)
            {
                throw new System.InvalidOperationException(AdsDef.ERROR_SET_VISIBLE_WITHOUT_BANNER);
            }

            if (AdStateCurrent == AdState.Ready)
            {
                bannerView.Show();
                return;
            }

            // A second Show while a wait is running does nothing, which keeps a single ShowAsync.
            if(coroutineExShowAsync == null)
            {
                Load();
                coroutineExShowAsync = Core.StartCoroutine(() => ShowAsync());
            }
        }

        public override void Hide()
        {
            if (bannerView == null)
            {
                throw new System.InvalidOperationException(AdsDef.ERROR_SET_VISIBLE_WITHOUT_BANNER);
            }

            // `Hide`の開始時インスタンスがある = `Show`開始中に`Hide`が呼ばれた可能性がある
            if (coroutineExShowAsync != null)
            {
                coroutineExShowAsync.Stop();
                coroutineExShowAsync = null;
                AdStateCurrent = AdState.Failed;
            }

            bannerView.Hide();
        }

        protected AdPosition ConvertToAdPosition(AdBannerPosition position)
        {
            switch (position)
            {
                case AdBannerPosition.Top:
                    return AdPosition.Top;
                case AdBannerPosition.Center:
                    return AdPosition.Center;
                case AdBannerPosition.Bottom:
                    return AdPosition.Bottom;
            }
            // Values without a case fall back to Bottom.
            return AdPosition.Bottom;
        }
    }
}

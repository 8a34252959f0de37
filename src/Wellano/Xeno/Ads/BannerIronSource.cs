/*
 * IronSource banner that drives the static IronSource.Agent rather than a view object. Create
 * subscribes the base callbacks to the static IronSourceEvents banner events and initialises the
 * SDK's banner unit. Load requests a banner at the converted position. Show and Hide follow the
 * same pattern as the Admob banner, with ShowAsync waiting for Ready.
 */
using Wellano.Xeno.Domain;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class BannerIronSource : Banner
    {
        public IronSourceBannerPosition ironSourceBannerPosition;

        public override void Create(AdBannerPosition position)
        {
            // Here unitId holds the IronSource app key, not an ad unit ID.
            unitId = domain.adsSettings.Value.GetIronSourceAppId();

            ironSourceBannerPosition = ConvertToIronSourceBannerPosition(position);

            IronSourceEvents.onBannerAdLoadedEvent += () =>
            {
                OnLoaded();
            };
            IronSourceEvents.onBannerAdLoadFailedEvent += (IronSourceError error) =>
            {
                OnFailedToLoad();
            };
            IronSourceEvents.onBannerAdLeftApplicationEvent += () =>
            {
                OnLeaveApplicationWhenAdsClick();
            };
            // The agent is initialised with the app key and only the BANNER ad unit.
            IronSource.Agent.init(unitId, IronSourceAdUnits.BANNER);
        }

        public override void Destroy()
        {
            // Hide first stops any pending show; setting state None afterwards lets a fresh Load
            // run after destroyBanner.
            Hide();
            IronSource.Agent.destroyBanner();
            AdStateCurrent = AdState.None;
        }

        public override void Load()
        {
            if (AdStateCurrent == AdState.None || AdStateCurrent == AdState.Failed)
            {
                IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, ironSourceBannerPosition);

                AdStateCurrent = AdState.Loading;
            }
        }

        public override void Show()
        {
            if (AdStateCurrent == AdState.Ready)
            {
                IronSource.Agent.displayBanner();
                return;
            }

            // With no pending wait, Load runs (it only requests from None or Failed), and
            // ShowAsync displays the banner once the loaded event sets Ready.
            if (coroutineExShowAsync == null)
            {
                Load();
                coroutineExShowAsync = Core.StartCoroutine(() => ShowAsync());
            }
        }

        public override void Hide()
        {
            // `Hide`の開始時インスタンスがある = `Show`開始中に`Hide`が呼ばれた可能性がある
            if (coroutineExShowAsync != null)
            {
                coroutineExShowAsync.Stop();
                coroutineExShowAsync = null;
                // Marking Failed lets Load send a new request the next time Show runs.
                AdStateCurrent = AdState.Failed;
            }

            IronSource.Agent.hideBanner();
        }

        protected IronSourceBannerPosition ConvertToIronSourceBannerPosition(AdBannerPosition position)
        {
            switch (position)
            {
                case AdBannerPosition.Top:
                    return IronSourceBannerPosition.TOP;
                case AdBannerPosition.Bottom:
                    return IronSourceBannerPosition.BOTTOM;
            }
            // Center has no IronSource case here, so it ends up at BOTTOM like any other unmatched
            // value.
            return IronSourceBannerPosition.BOTTOM;
        }
    }
}

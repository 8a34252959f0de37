/*
 * Shows interstitials through the ironSource SDK. Create routes the SDK's static interstitial
 * events into the inherited state handlers and then initialises the SDK for interstitials with the
 * app id. Load asks the SDK for an ad only from a resting state. Show plays a Ready ad at once;
 * otherwise it starts a load if none is pending, plus a coroutine that shows the ad once it is
 * Ready.
 */
using Wellano.Xeno.Domain;
using System.Collections;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class InterstitialIronSource : Interstitial
    {
        public override void Create()
        {
            unitId = domain.adsSettings.Value.GetIronSourceAppId();

            // These are static SDK events, so every call to Create adds one more set of handlers.
            IronSourceEvents.onInterstitialAdReadyEvent += () =>
            {
                OnLoaded();
            };
            IronSourceEvents.onInterstitialAdLoadFailedEvent += (IronSourceError error) =>
            {
                OnFailedToLoad();
            };
            // A failed show goes through the same handler as a failed load.
            IronSourceEvents.onInterstitialAdShowFailedEvent += (IronSourceError error) =>
            {
                OnFailedToLoad();
            };
            IronSourceEvents.onInterstitialAdOpenedEvent += () =>
            {
                OnOpened();
            };
            IronSourceEvents.onInterstitialAdClosedEvent += () =>
            {
                OnClosed();
            };
            IronSourceEvents.onInterstitialAdClickedEvent += () =>
            {
                OnLeaveApplicationWhenAdsClick();
            };
            IronSource.Agent.init(unitId, IronSourceAdUnits.INTERSTITIAL);
        }

        /// <summary>
        /// ironSource keeps a single interstitial, so there is nothing to release.
        /// </summary>
        public override void Destroy()
        {
        }

        public override void Load()
        {
            // In Loading, Ready or Opened this does nothing, so repeated calls never stack
            // requests.
            if (AdStateCurrent == AdState.None || AdStateCurrent == AdState.Failed || AdStateCurrent == AdState.Closed)
            {
                IronSource.Agent.loadInterstitial();
                AdStateCurrent = AdState.Loading;
            }
        }

        /// <summary>
        /// Same rule as the Admob interstitial: not Ready starts a load when needed and shows once
        /// it is Ready, or sets Failed after the wait.
        /// </summary>
        public override void Show()
        {
            if (AdStateCurrent == AdState.Ready)
            {
                IronSource.Agent.showInterstitial();
                return;
            }

            if (AdStateCurrent != AdState.Loading)
            {
                Load();
            }

            Core.StartCoroutine(() => ShowAsync());
        }

        protected IEnumerator ShowAsync()
        {
            yield return WaitReady();

            if (AdStateCurrent == AdState.Ready)
            {
                IronSource.Agent.showInterstitial();
            }
            else
            {
                // Failed lets the next Load ask the SDK again.
                AdStateCurrent = AdState.Failed;
            }
        }
    }
}

/*
 * Admob interstitial built on an InterstitialAd. Create makes the ad and wires its five events to
 * the base callbacks, and Load discards that ad and makes a fresh one before each request. Show
 * displays a Ready ad at once; otherwise it loads if needed and starts ShowAsync, which waits
 * through WaitReady and then either shows the ad or gives up.
 */
using Wellano.Xeno.Domain;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class InterstitialAdmob : Interstitial
    {
        protected InterstitialAd interstitial;

        public override void Create()
        {
            unitId = domain.adsSettings.Value.GetAdmobUnitId(AdType.Interstitial);
            interstitial = new InterstitialAd(unitId);

            interstitial.OnAdLoaded += (sender, e) =>
            {
                OnLoaded();
            };
            interstitial.OnAdFailedToLoad += (sender, e) =>
            {
                OnFailedToLoad();
            };
            interstitial.OnAdOpening += (sender, e) =>
            {
                OnOpened();
            };
            interstitial.OnAdClosed += (sender, e) =>
            {
                OnClosed();
            };
            interstitial.OnAdLeavingApplication += (sender, e) =>
            {
                OnLeaveApplicationWhenAdsClick();
            };
        }

        public override void Destroy()
        {
            if (interstitial != null)
            {
                interstitial.Destroy();
                interstitial = null;
            }
        }

        public override void Load()
        {
            if(AdStateCurrent == AdState.None || AdStateCurrent == AdState.Failed || AdStateCurrent == AdState.Closed)
            {
                // From None, Failed or Closed, the old InterstitialAd is destroyed and a new one
                // created, so each request uses a new ad object.
                Destroy();
                Create();

                var request = new AdRequest.Builder();

                interstitial.LoadAd(request.Build());
                AdStateCurrent = AdState.Loading;
            }
        }

        public override void Show()
        {
            // Create must have run first; after Destroy the field is null and Show throws.
            if(interstitial == null)
            {
                throw new System.InvalidOperationException(AdsDef.ERROR_SET_VISIBLE_WITHOUT_BANNER);
            }
            
            if(AdStateCurrent == AdState.Ready)
            {
                interstitial.Show();
                return;
            }
            
            // A load already in progress is left alone, and ShowAsync then waits on it.
            if(AdStateCurrent != AdState.Loading)
            {
                Load();
            }

            Core.StartCoroutine(() => ShowAsync());
        }

        protected IEnumerator ShowAsync()
        {
            yield return WaitReady();

            if(AdStateCurrent == AdState.Ready)
            {
                interstitial.Show();
            }
            else
            {
                // On timeout the state becomes Failed, which ends a caller's WaitClosed and lets
                // the next Load retry.
                AdStateCurrent = AdState.Failed;
            }
        }
    }
}

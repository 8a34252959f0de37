/*
 * Base for interstitial use cases. AdStateCurrent moves through Loading, Ready, Opened, and Closed
 * or Failed as subclasses forward SDK events to the protected callbacks. WaitReady lets a
 * coroutine wait for a loaded ad but gives up after a time limit; WaitClosed pairs with it.
 */
using Wellano.Xeno.Domain;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public abstract class Interstitial : UnitUseCase<Ads>, IInterstitial
    {
        protected string unitId;

        public AdState AdStateCurrent { get; protected set; }

        public abstract void Create();
        public abstract void Destroy();
        public abstract void Load();
        public abstract void Show();

        public virtual CustomYieldInstruction WaitReady(float waitTime = AdsDef.ADMOB_INTERSTITIAL_WAIT_TIME)
        {
            var startTime = Time.unscaledTime;
            // Uses unscaled time, so a changed timeScale doesn't stretch the limit. For example, a
            // start at 10.0 with waitTime 3 ends at 13.0 even if the ad never loads, and the state
            // is left unchanged.
            return new WaitUntil(() => AdStateCurrent == AdState.Ready || Time.unscaledTime - startTime >= waitTime);
        }

        /// <summary>
        /// Waits for closed, or for a load or show that failed.
        /// </summary>
        /// <returns>An instruction that ends once the ad is closed or has failed.</returns>
        public virtual CustomYieldInstruction WaitClosed()
        {
            return new WaitUntil(() => AdStateCurrent == AdState.Closed || AdStateCurrent == AdState.Failed);
        }

        protected virtual void OnLoaded()
        {
            AdStateCurrent = AdState.Ready;
        }

        protected virtual void OnFailedToLoad()
        {
            AdStateCurrent = AdState.Failed;
        }

        protected virtual void OnOpened()
        {
            AdStateCurrent = AdState.Opened;
        }

        protected virtual void OnClosed()
        {
            AdStateCurrent = AdState.Closed;
        }

        protected virtual void OnLeaveApplicationWhenAdsClick()
        {
            // Counts ad clicks in PlayerPrefs: with no key yet it stores 1, and a stored 4 becomes
            // 5. Save writes the value at once.
            if (PlayerPrefs.HasKey(AdsDef.KEY_NUM_CLICK_INTERSTITIAL))
            {
                int numClick = PlayerPrefs.GetInt(AdsDef.KEY_NUM_CLICK_INTERSTITIAL);
                numClick++;
                PlayerPrefs.SetInt(AdsDef.KEY_NUM_CLICK_INTERSTITIAL, numClick);
            }
            else
            {
                PlayerPrefs.SetInt(AdsDef.KEY_NUM_CLICK_INTERSTITIAL, 1);
            }
            PlayerPrefs.Save();

            // Setting Closed means a WaitClosed in progress ends when the user leaves the app
            // through the ad.
            AdStateCurrent = AdState.Closed;
        }
    }
}

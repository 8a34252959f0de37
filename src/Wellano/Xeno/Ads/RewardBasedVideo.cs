using Wellano.Xeno.Domain;
using System.Collections;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// Shared rewarded-video state. IsRewarded is cleared by Show and set by the reward, so it
    /// still holds after WaitClosed and the Load that usually follows.
    /// </summary>
    public abstract class RewardBasedVideo : UnitUseCase<Ads>, IRewardBasedVideo
    {
        protected string unitId;

        public AdState AdStateCurrent { get; protected set; }

        public bool IsRewarded { get; protected set; }

        public abstract void Create();
        public abstract void Load();

        /// <summary>
        /// Shows the loaded video; called only in Ready.
        /// </summary>
        protected abstract void ShowLoaded();

        /// <summary>
        /// Not Ready starts a load when needed and shows once it is Ready, or sets Failed after
        /// the wait.
        /// </summary>
        public virtual void Show()
        {
            IsRewarded = false;

            if (AdStateCurrent == AdState.Ready)
            {
                ShowLoaded();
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
                ShowLoaded();
            }
            else
            {
                AdStateCurrent = AdState.Failed;
            }
        }

        public virtual CustomYieldInstruction WaitReady(float waitTime = AdsDef.ADMOB_REWARD_BASED_VIDEO_WAIT_TIME)
        {
            var startTime = Time.unscaledTime;
            return new WaitUntil(() => AdStateCurrent == AdState.Ready || Time.unscaledTime - startTime >= waitTime);
        }

        /// <summary>
        /// Ends when the video closes, or when it fails to load or show; IsRewarded then stays
        /// false.
        /// </summary>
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

        protected virtual void OnRewarded()
        {
            IsRewarded = true;
        }

        protected virtual void OnClosed()
        {
            AdStateCurrent = AdState.Closed;
        }

        /// <summary>
        /// Counts clicks that leave the app in PlayerPrefs.
        /// </summary>
        protected virtual void OnLeaveApplicationWhenAdsClick()
        {
            PlayerPrefs.SetInt(AdsDef.KEY_NUM_CLICK_REWARD_BASED_VIDEO, PlayerPrefs.GetInt(AdsDef.KEY_NUM_CLICK_REWARD_BASED_VIDEO) + 1);
            PlayerPrefs.Save();
        }
    }
}

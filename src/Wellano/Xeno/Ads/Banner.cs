/*
 * Base for banner use cases. It holds AdStateCurrent, which subclass SDK callbacks move to Ready
 * or Failed, and ShowAsync, a coroutine that waits for Ready and then calls Show. Subclasses keep
 * the running coroutine in coroutineExShowAsync, so Show starts at most one wait and Hide can
 * cancel it.
 */
using Wellano.Xeno.Domain;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public abstract class Banner : UnitUseCase<Ads>, IBanner
    {
        protected string unitId;
        protected CoroutineEx coroutineExShowAsync;

        public AdState AdStateCurrent { get; protected set; }

        public Banner()
        {
            AdStateCurrent = AdState.None;
        }

        public abstract void Create(AdBannerPosition position);
        
        public abstract void Destroy();
        
        public abstract void Load();

        public abstract void Show();
        
        public abstract void Hide();

        protected virtual void OnLoaded()
        {
            AdStateCurrent = AdState.Ready;
        }

        protected virtual void OnFailedToLoad()
        {
            AdStateCurrent = AdState.Failed;
        }
        
        protected virtual void OnLeaveApplicationWhenAdsClick()
        {
        }

        protected IEnumerator ShowAsync()
        {
            // There is no timeout: only Ready, or stopping the coroutine, ends this wait.
            yield return new WaitUntil(() => AdStateCurrent == AdState.Ready);

            Show();
            // Cleared so the next Show can start a new wait.
            coroutineExShowAsync = null;
        }
    }
}

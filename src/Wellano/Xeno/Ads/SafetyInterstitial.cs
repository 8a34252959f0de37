using Wellano.Xeno.Domain;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// Blocks touches while an interstitial is shown. After it closes it starts loading the next
    /// one, then calls back and unblocks.
    /// </summary>
    public class SafetyInterstitial : IAddOn
    {
        CoroutineEx coroutine;

        public void Enter()
        {
            coroutine = null;
        }

        public void Exit()
        {
            // Stopping in the middle skips the Disable call, so the touch blocker is released here.
            if (coroutine?.GetState() == CoroutineState.Running) Core.Get<Orchestra>().Behaviour.touchBlocker.Disable();
            coroutine?.Stop();
        }

        public void Show(System.Action onComplete)
        {
            coroutine = Core.StartCoroutine(() => ShowInternal(onComplete));
        }

        IEnumerator ShowInternal(System.Action onComplete)
        {
            Core.Get<Orchestra>().Behaviour.touchBlocker.Enable();

            var ads = Core.Get<IAds>();
            var interstitial = ads.Get<IInterstitial>();
            {
                interstitial.Show();
                // Waits until the ad reports Closed or Failed. Load runs after that, since it only
                // reloads from the None, Failed or Closed states.
                yield return interstitial.WaitClosed();
                interstitial.Load();
            }
            onComplete.SafeInvoke();

            Core.Get<Orchestra>().Behaviour.touchBlocker.Disable();
        }
    }
}

/*
 * Drives the flashlight domain through Unity's lifecycle: Awake requests the boot state, Start
 * requests the run state, and focus changes switch the light off and back on.
 */
using System.Collections;
using UnityEngine;

namespace Wellano.Xeno.Flashlight
{
    public class FlashlightBehaviour : SemiSingletonBehaviour<FlashlightBehaviour, Flashlight>
    {
        protected override void AwakeSemiSingleton()
        {
            domain.RequestNextState<FlashlightStateBoot>();
        }

        protected override IEnumerator WarmUpSemiSingleton()
        {
            yield break;
        }

        protected override void StartSemiSingleton()
        {
            domain.RequestNextState<FlashlightStateRun>();
        }

        protected override void OnDestroySemiSingleton()
        {
        }

        /// <summary>
        /// When UCanUse allows it, losing focus records whether the light was on and turns it off.
        /// Regaining focus turns it back on only if it was on. The state must be read before
        /// TurnOff, or the cached value would always be off.
        /// </summary>
        public void OnApplicationFocus(bool focus)
        {
            if (domain.Get<UCanUse>().CanUse() == false)
            {
                return;
            }

            if(focus == true)
            {
                if(domain.cachedFlashlightState == true)
                {
                    domain.Get<USwitch>().TurnOn();
                }
            }
            else
            {
                domain.cachedFlashlightState = domain.Get<UGetState>().GetState();
                domain.Get<USwitch>().TurnOff();
            }
        }
    }
}

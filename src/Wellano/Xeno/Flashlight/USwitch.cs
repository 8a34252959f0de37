/*
 * Turns the flashlight on or off through native calls. Switch returns false without any call when
 * UCanUse says no. Otherwise it reads the current state, calls a native function only if that
 * state differs from the request, and returns true.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Wellano.Xeno.Flashlight
{
    public class USwitch : UnitUseCase<Flashlight>
    {
        [DllImport("__Internal")]
        private static extern void TurnOnFlashlightForiOS();

        [DllImport("__Internal")]
        private static extern void TurnOffFlashlightForiOS();

        public bool Switch(bool isOn)
        {
            if (!domain.Get<UCanUse>().CanUse())
            {
                return false;
            }

            // For example, isOn true while the light is already on makes no native call but still
            // returns true.
            if (isOn && !domain.Get<UGetState>().GetState())
            {
                TurnOn();
            }
            else if (!isOn && domain.Get<UGetState>().GetState())
            {
                TurnOff();
            }
            return true;
        }

        public void TurnOn()
        {
            TurnOnFlashlightForiOS();
        }

        public void TurnOff()
        {
            TurnOffFlashlightForiOS();
        }
    }
}

/*
 * Reports whether the flashlight is on by calling the native GetFlashlightStateForiOS function
 * linked into the player.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Wellano.Xeno.Flashlight
{
    public class UGetState : UnitUseCase<Flashlight>
    {
        [DllImport("__Internal")]
        private static extern bool GetFlashlightStateForiOS();

        // フラッシュライトがON状態か.
        public bool GetState()
        {
            return GetFlashlightStateForiOS();
        }
    }
}

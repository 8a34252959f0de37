/*
 * Answers whether the flashlight can be switched on; USwitch checks this before any native call,
 * and CanUse here returns false.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Wellano.Xeno.Flashlight
{
    public class UCanUse : UnitUseCase<Flashlight>
    {
        [DllImport("__Internal")]
        private static extern bool CanUseFlashlightForiOS();
        
        // フラッシュライトをONに出来るか.
        public bool CanUse()
        {
            return false;
        }
    }
}

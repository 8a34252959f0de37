/*
 * Boot state whose only work is setting the domain's cachedFlashlightState to false.
 */
using UnityEngine;

namespace Wellano.Xeno.Flashlight
{
    public class FlashlightStateBoot : UnitState<Flashlight>
    {
        public override void Enter()
        {
            // スイッチ状態を設定する
            domain.cachedFlashlightState = false;
        }

        public override void Exit()
        {

        }
    }
}

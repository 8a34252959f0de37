/*
 * Registers the three flashlight use cases on entering and removes them on exit. USwitch looks up
 * UCanUse and UGetState through the domain, so both must be present while it runs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Wellano.Xeno.Flashlight
{
    public class FlashlightStateRun : UnitState<Flashlight>
    {
        public override void Enter()
        {
            domain.Add<UGetState, UGetState>();
            domain.Add<UCanUse, UCanUse>();
            domain.Add<USwitch, USwitch>();
        }

        public override void Exit()
        {
            domain.Remove<UGetState>();
            domain.Remove<UCanUse>();
            domain.Remove<USwitch>();
        }
    }
}

/*
 * While running, registers UGetValuesDev as UGetValues to read defaultDict, and removes it again
 * on Exit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Wellano.Xeno.Firebase
{
    public class RemoteConfigStateRunningDev : UnitState<RemoteConfig>
    {
        public override void Enter()
        {
            domain.Add<UGetValues, UGetValuesDev>();
        }

        public override void Exit()
        {
            domain.Remove<UGetValues>();
        }
    }
}

/*
 * Boot state that gives the domain an empty defaultDict before registering UConstructDev, whose
 * AddDefault writes into that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Wellano.Xeno.Domain;

namespace Wellano.Xeno.Firebase
{
    public class RemoteConfigStateBootDev : UnitState<RemoteConfig>
    {
        public override void Enter()
        {
            domain.defaultDict = new Dictionary<string, object>();
            domain.Add<UConstruct, UConstructDev>();
        }

        public override void Exit()
        {

        }
    }
}

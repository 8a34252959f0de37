/*
 * Boot state that registers SendEventFirebase as the domain's SendEvent, so the run state can
 * fetch it.
 */
using UnityEngine;
using Wellano.Xeno.Domain;

namespace Wellano.Xeno.Firebase
{
    public class AnalyticsStateBoot : UnitState<Analytics>
    {
        public override void Enter()
        {
            domain.Add<SendEvent, SendEventFirebase>();
        }

        public override void Exit()
        {

        }
    }
}

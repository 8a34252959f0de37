/*
 * First state of the Ads domain; Enter and Exit do nothing.
 */
using Wellano.Xeno.Domain;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class AdsStateBoot : UnitState<Ads>
    {
        public override void Enter()
        {

        }

        public override void Exit()
        {

        }
    }
}

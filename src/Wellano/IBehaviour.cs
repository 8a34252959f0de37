/*
 * Exposes a behaviour's lifecycle stage, readiness checks, an exact-stage test and a fulfill test
 * against a given stage.
 */
using UnityEngine;

namespace Wellano
{
    public interface IBehaviour
    {
        BehaviourState CurrentBehaviourState { get; }

        bool IsReady();
        bool IsNotReady();
        bool IsBehaviourState(BehaviourState behaviourState);
        bool FulfillBehaviourState(BehaviourState behaviourState);
    }
}

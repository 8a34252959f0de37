/*
 * Moves the remote config domain through the Dev states. Awake enters RemoteConfigStateBootDev,
 * which creates defaultDict and registers UConstructDev, and warm-up waits for nothing. Start
 * enters RemoteConfigStateRunningDev, which registers UGetValuesDev.
 */
using Wellano.Xeno.Domain;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wellano.Xeno.Firebase
{
    public class RemoteConfigBehaviour : SemiSingletonBehaviour<RemoteConfigBehaviour, RemoteConfig>
    {
        protected override void AwakeSemiSingleton()
        {
            domain.RequestNextState<RemoteConfigStateBootDev>();
        }

        protected override IEnumerator WarmUpSemiSingleton()
        {
            yield break;
        }

        protected override void StartSemiSingleton()
        {
            domain.RequestNextState<RemoteConfigStateRunningDev>();
        }

        protected override void OnDestroySemiSingleton()
        {

        }
    }
}

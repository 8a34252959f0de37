/*
 * Drives the analytics domain through two states. Awake enters AnalyticsStateBoot, which registers
 * the Firebase sender, and warm-up has nothing to wait for. Start then enters AnalyticsStateRun,
 * which uses that sender.
 */
using Firebase;
using Firebase.Analytics;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Wellano.Xeno.Domain;

namespace Wellano.Xeno.Firebase
{
    public class AnalyticsBehaviour : SemiSingletonBehaviour<AnalyticsBehaviour, Analytics>
    {
        protected override void AwakeSemiSingleton()
        {
            domain.RequestNextState<AnalyticsStateBoot>();
        }

        protected override IEnumerator WarmUpSemiSingleton()
        {
            yield break;
        }

        protected override void StartSemiSingleton()
        {
            domain.RequestNextState<AnalyticsStateRun>();
        }

        protected override void OnDestroySemiSingleton()
        {

        }
    }
}

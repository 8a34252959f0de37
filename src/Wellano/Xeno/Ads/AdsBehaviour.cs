/*
 * Unity behaviour that drives the Ads domain. On Awake it enters the boot state, and warm-up loads
 * AdsSettings through the Drive service. On Start it enters the running state, which builds every
 * ad object from those settings.
 */
using Wellano.Xeno.Domain;
using Wellano.Drive;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    public class AdsBehaviour : SemiSingletonBehaviour<AdsBehaviour, Ads>
    {
        protected override void AwakeSemiSingleton()
        {
            domain.RequestNextState<AdsStateBoot>();
        }

        protected override IEnumerator WarmUpSemiSingleton()
        {
            yield return Core.WaitReady<IDrive>();

            // AdsSettings
            domain.adsSettings = Core.Get<IDrive>().Get<ULoad>()
                .LoadFromResources<AdsSettings>(AdsDef.PATH_RESOURCES_ADS_SETTINGS);
            // Waiting here means adsSettings.Value is loaded before AdsStateRunning reads it.
            yield return domain.adsSettings.WaitReady();
        }

        // WarmUp後にここが実行される.
        protected override void StartSemiSingleton()
        {
            domain.RequestNextState<AdsStateRunning>();
        }

        protected override void OnDestroySemiSingleton()
        {

        }

        protected void OnApplicationPause(bool isPaused)
        {
            // Unity calls this on every pause and resume, and each change is passed on to the
            // IronSource agent.
            IronSource.Agent.onApplicationPause(isPaused);
        }
    }
}

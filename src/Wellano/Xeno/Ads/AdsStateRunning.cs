/*
 * Running state that sets up ads once settings are loaded. It registers the four Construct use
 * cases, initialises the ad SDKs, and then has each use case create its ad object. The SDKs are
 * initialised before any ad object is constructed.
 */
using Wellano.Drive;
using Wellano.Xeno.Domain;
using UnityEngine;
using System.Diagnostics;

namespace Wellano.Xeno.Ads
{
    public class AdsStateRunning : UnitState<Ads>
    {
        public override void Enter()
        {
            domain.Add<ConstructBanner, ConstructBanner>();
            domain.Add<ConstructRectangle, ConstructRectangle>();
            domain.Add<ConstructInterstitial, ConstructInterstitial>();
            domain.Add<ConstructRewardBasedVideo, ConstructRewardBasedVideo>();

            // init
            InitAdmob();
            InitIronSource();

            // construct Ads objects.
            domain.Get<ConstructBanner>().Construct();
            domain.Get<ConstructRectangle>().Construct();
            domain.Get<ConstructInterstitial>().Construct();
            domain.Get<ConstructRewardBasedVideo>().Construct();
        }

        public override void Exit()
        {

        }

        /// <summary>
        /// With [Conditional], calls to this method are dropped at compile time unless
        /// ADS_ENABLE_ADMOB is defined. InitIronSource works the same way with
        /// ADS_ENABLE_IRONSOURCE.
        /// </summary>
        [Conditional("ADS_ENABLE_ADMOB")]
        protected void InitAdmob()
        {
            GoogleMobileAds.Api.MobileAds.Initialize(domain.adsSettings.Value.GetAdmobAppId());
        }

        [Conditional("ADS_ENABLE_IRONSOURCE")]
        protected void InitIronSource()
        {
            // The prefab is parented to the Ads behaviour, so it is destroyed along with that
            // object.
            if (domain.adsSettings.Value.prefabIronSourceEvents != null)
            {
                GameObject.Instantiate(domain.adsSettings.Value.prefabIronSourceEvents, domain.Behaviour.transform);
            }
        }
    }
}

/*
 * Contract for an interstitial ad: WaitReady and WaitClosed return CustomYieldInstruction objects,
 * so callers can yield on them inside Unity coroutines.
 */
namespace Wellano.Xeno.Ads
{
    using UnityEngine;
    public interface IInterstitial : IUnitUseCase
    {
        AdState AdStateCurrent { get; }
        void Create();
        void Destroy();
        void Load();
        void Show();
        CustomYieldInstruction WaitReady(float waitTime = AdsDef.ADMOB_INTERSTITIAL_WAIT_TIME);
        CustomYieldInstruction WaitClosed();
    }
}

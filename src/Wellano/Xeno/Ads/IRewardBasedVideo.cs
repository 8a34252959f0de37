/*
 * Contract for a reward-based video ad, like the interstitial one but with no Destroy and with an
 * added IsRewarded flag.
 */
namespace Wellano.Xeno.Ads
{
    using UnityEngine;
    public interface IRewardBasedVideo : IUnitUseCase
    {
        AdState AdStateCurrent { get; }
        bool IsRewarded { get; }
        void Create();
        void Load();
        void Show();
        CustomYieldInstruction WaitReady(float waitTime = AdsDef.ADMOB_REWARD_BASED_VIDEO_WAIT_TIME);
        CustomYieldInstruction WaitClosed();
    }
}

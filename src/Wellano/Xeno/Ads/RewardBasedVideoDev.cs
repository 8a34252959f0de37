using Wellano.Xeno.Domain;

namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// Used when the chosen media has no implementation: Show rewards and closes at once, so
    /// callers go on as if a video was watched.
    /// </summary>
    public class RewardBasedVideoDev : RewardBasedVideo
    {
        public override void Create()
        {
        }

        public override void Load()
        {
        }

        public override void Show()
        {
            IsRewarded = true;
            AdStateCurrent = AdState.Closed;
        }

        protected override void ShowLoaded()
        {
        }
    }
}

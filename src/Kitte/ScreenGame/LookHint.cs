using System.Collections;
using Wellano;
using Wellano.Xeno.Ads;

namespace Kitte.ScreenGame {

    /// <summary>
    /// Plays a rewarded video from the hint dialog; when it rewards, the content draws the next
    /// hint line and saves the step for this stage. Play resumes either way.
    /// </summary>
    public class LookHint : UnitUseCase<ScreenGameDomain> {

        public void Look() {

            Core.StartCoroutine(() => LookInternal());

        }

        private IEnumerator LookInternal() {

            // Touches stay blocked while the video is up, so the dialog can't be used twice.
            Core.Get<IOrchestra>().TouchBlocker.Enable();

            var gateway = Core.Get<IAds>().Get<IRewardBasedVideo>();
            gateway.Show();
            yield return gateway.WaitClosed();
            gateway.Load();

            Core.Get<IOrchestra>().TouchBlocker.Disable();

            if (gateway.IsRewarded) {

                Core.Get<IContentGame>().NextHint();

            }

            domain.Get<ChangeGameState>().ToPlay();
            domain.Get<UpdateHintButton>().CheckActive();

        }

    }

}

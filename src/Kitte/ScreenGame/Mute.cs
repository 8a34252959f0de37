using Wellano;
using Wellano.Furin;

namespace Kitte.ScreenGame {

    /// <summary>
    /// Sound on/off from the pause menu; the setting lives in Furin for the rest of the run.
    /// </summary>
    public class Mute : UnitUseCase<ScreenGameDomain> {

        public void Toggle() {

            var mute = Core.Get<IFurin>().Get<UMute>();
            mute.Mute(!mute.IsMute);

        }

    }

}

using Wellano;

namespace Kitte.ScreenGame {

    /// <summary>
    /// The hint button shows only while the stage has a hint not seen yet.
    /// </summary>
    public class UpdateHintButton : UnitUseCase<ScreenGameDomain> {

        public void CheckActive() {

            domain.Behaviour.buttonPlayHint.gameObject.SetActive(Core.Get<IContentGame>().HasNextHint());

        }

    }

}

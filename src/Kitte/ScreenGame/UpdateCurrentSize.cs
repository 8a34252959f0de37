using Wellano;

namespace Kitte.ScreenGame {

    /// <summary>
    /// Shows the share of the starting area left and the stage's target share, in percent.
    /// </summary>
    public class UpdateCurrentSize : UnitUseCase<ScreenGameDomain> {

        public void Execute(float size) {

            domain.Behaviour.textCurrentSize.SetText(size.ToString("#0.0") + "%");
            domain.Behaviour.textTargetSize.SetText(domain.targetSize + "%");

        }

    }

}

using Wellano;

namespace Kitte.ScreenGame {

    /// <summary>
    /// Shows the pieces cut so far against the stage's target, "2/4".
    /// </summary>
    public class UpdateCurrentPieces : UnitUseCase<ScreenGameDomain> {

        public void Execute(int pieces) {

            domain.Behaviour.SetPiecesText(pieces + "/" + domain.targetPieces);

        }

    }

}

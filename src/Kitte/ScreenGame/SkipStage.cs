using Wellano;

namespace Kitte.ScreenGame {

    /// <summary>
    /// Leaves a failed stage unscored: opens the next stage if it is still locked, then plays it.
    /// </summary>
    public class SkipStage : UnitUseCase<ScreenGameDomain> {

        public void Skip() {

            var stageManagement = Core.GetAO<StageManagement>();
            stageManagement.OpenNextStage();
            stageManagement.PlayNextStage();

        }

    }

}

/*
 * Result-screen state and use cases. ShowResult reads the current game state from ScoreManagement
 * and shows the clear zone with its stars or the failed zone, and for any other state returns to
 * Top.
 */
using System;
using Wellano;

namespace Kitte.ScreenResult {

    public class ScreenResultDomain : ScreenDomain<ScreenResult> {

        public IDisposable unsubscribeWallPaper;

    }

    public class AdvertiseWithTrapRectangle : UnitUseCase<ScreenResultDomain> {

        public void Execute() {

        }
    }

    public class ShowResult : UnitUseCase<ScreenResultDomain> {

        public void Execute() {

            ScreenResult result = domain.Behaviour;
            // Clear uses the score as the star count; Unknown and any state not listed fall to the
            // default and leave for Top.
            switch (Core.GetAO<ScoreManagement>().gameState.Value) {
                case GameState.Clear:
                    result.clearZone.SetActive(true);
                    result.failedZone.SetActive(false);
                    result.SetupStars((int)Core.GetAO<ScoreManagement>().score);
                    break;
                case GameState.Failed:
                    result.clearZone.SetActive(false);
                    result.failedZone.SetActive(true);
                    break;
                case GameState.Unknown:
                default:
                    Core.Get<IOrchestra>().Get<UConductor>().RequestChangeComposition("Top", CoreDef.DEFAULT_FADE_TIME);
                    break;
            }
        }
    }
}

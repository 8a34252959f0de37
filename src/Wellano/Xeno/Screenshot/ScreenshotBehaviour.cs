/*
 * Lifecycle hooks for the screenshot domain. Awake requests the boot state and Start requests the
 * run state, where the capture use cases are added; warm-up yields nothing and destroy does
 * nothing.
 */
using System.Collections;

namespace Wellano.Xeno.Screenshot
{
    public class ScreenshotBehaviour : SemiSingletonBehaviour<ScreenshotBehaviour, Screenshot>
    {
        protected override void AwakeSemiSingleton()
        {
            domain.RequestNextState<ScreenshotStateBoot>();
        }

        protected override IEnumerator WarmUpSemiSingleton()
        {
            yield break;
        }

        protected override void StartSemiSingleton()
        {
            domain.RequestNextState<ScreenshotStateRun>();
        }

        protected override void OnDestroySemiSingleton()
        {
        }
    }
}

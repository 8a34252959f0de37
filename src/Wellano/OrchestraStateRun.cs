/*
 * Run state. It installs the run-time update use case and starts a coroutine that requests the
 * first composition with no fade, waits until its scenes are loaded and their pieces notified, and
 * then destroys the splash image.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Wellano
{
    public class OrchestraStateRun : UnitState<Orchestra>
    {
        public override void Enter()
        {
            this.domain.Add<UUpdate, UUpdateInRun>();
            Core.StartCoroutine(() => LoadFirstComposition());
        }

        public override void Exit()
        {
            this.domain.Remove<UUpdate>();
        }

        // 最初のコンポジションをロードし、ロード後にスプラッシュを破棄.
        private IEnumerator LoadFirstComposition()
        {
            this.domain.Get<UConductor>().RequestChangeComposition(CoreDef.FIRST_COMPOSITION_NAME, 0f);
            // It waits for Loaded rather than Ready, so the splash is destroyed while Change is
            // still yielding on the zero-length fade-out.
            yield return new WaitUntil(() => this.domain.loadingCompositionState == LoadingCompositionState.Loaded);
            UnityEngine.Object.Destroy(this.domain.Behaviour.imageSplash);
        }
    }
}

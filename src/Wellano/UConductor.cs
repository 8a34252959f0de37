/*
 * Drives composition changes. Init resets the orchestra's composition fields. A request is
 * accepted only while the state is Ready and starts a coroutine that blocks touches and fades the
 * curtain in. Loading then unloads the current scenes, loads the next ones additively, waits for
 * each scene's piece to reach Ready and notifies it. Afterwards the curtain fades out and touches
 * are unblocked. SetNextComposition does not check the state itself, so the Ready check lives only
 * in RequestChangeComposition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Wellano
{
    public class UConductor : UnitUseCase<Orchestra>
    {
        internal void Init()
        {
            this.domain.orchestraSettings = null;
            // Replacing the dictionary drops any compositions registered earlier. Boot calls this
            // before it loads them.
            this.domain.compositionDict = new Dictionary<string, Composition>();
            this.domain.nextComposition = null;
            this.domain.currentComposition = null;
            this.domain.previousComposition = null;
            this.domain.loadingCompositionState = LoadingCompositionState.Ready;
        }

        // コンポジションの遷移をリクエストする.
        public void RequestChangeComposition(string compositionName, float fadeTime = CoreDef.DEFAULT_FADE_TIME)
        {
            // A request made during Accept, Loading or Loaded throws instead of queuing. The
            // message names the composition already in progress.
            if (domain.loadingCompositionState != LoadingCompositionState.Ready)
            {
                throw new InvalidOperationException("[" + domain.nextComposition + "] をロード中に [" + compositionName + "] のロードをリクエストしています.");
            }
            this.SetNextComposition(compositionName);
            // The coroutine runs on Core with fadeTime captured by the lambda. With fadeTime 0, as
            // on the first load, both fades are still yielded.
            Core.StartCoroutine(() => Change(fadeTime));
        }

        // 次にロードするコンポジションを設定する.
        public void SetNextComposition(string compositionName)
        {
            // The lookup comes first, so an unknown name throws while the state is still Ready.
            this.domain.nextComposition = this.domain.compositionDict[compositionName];
            this.domain.loadingCompositionState = LoadingCompositionState.Accept;
        }

        // コンポジションを遷移.
        private IEnumerator Change(float fadeTime)
        {
            OrchestraBehaviour orchestraBehavior = Core.Get<Orchestra>().Behaviour;
            orchestraBehavior.touchBlocker.Enable();
            yield return orchestraBehavior.curtain.FadeIn(fadeTime);
            yield return this.Loading();
            yield return orchestraBehavior.curtain.FadeOut(fadeTime);
            orchestraBehavior.touchBlocker.Disable();
            // nextComposition is cleared only after the fade-out, so it still names the new
            // composition while the state is Loaded.
            this.domain.nextComposition = null;
            this.domain.loadingCompositionState = LoadingCompositionState.Ready;
        }

        public IEnumerator Loading()
        {
            this.domain.loadingCompositionState = LoadingCompositionState.Loading;

            // 前に表示していたコンポジションをアンロード.
            if (this.domain.currentComposition != null)
            {
                // On the first load currentComposition is null, so nothing is unloaded. Otherwise
                // the scenes unload one at a time in list order, each awaited before the next.
                for (int i = 0; i < this.domain.currentComposition.scenePaths.Length; i++)
                {
                    yield return SceneManager.UnloadSceneAsync(this.domain.currentComposition.scenePaths[i]);
                }
            }

            // An extra frame passes between the last unload and the first load.
            yield return null;

            // On the first load previousComposition becomes null, because currentComposition
            // starts out null.
            this.domain.previousComposition = this.domain.currentComposition;
            this.domain.currentComposition = this.domain.nextComposition;

            // 次に表示するコンポジションをロード.
            for (int i = 0; i < this.domain.currentComposition.scenePaths.Length; i++)
            {
                // Additive loading lets every scene of the composition exist side by side. Each
                // load is awaited before the next starts.
                yield return SceneManager.LoadSceneAsync(this.domain.currentComposition.scenePaths[i], LoadSceneMode.Additive);
            }

            // Waiting starts only after every scene has loaded. Each scene must carry its piece on
            // its first root GameObject; if it does not, GetComponent returns null and the wait
            // throws.
            for (int i = 0; i < this.domain.currentComposition.scenePaths.Length; i++)
            {
                // パスからロード済みシーンを取り出し.
                var scene = SceneManager.GetSceneByPath(this.domain.currentComposition.scenePaths[i]);

                // 先頭のルートゲームオブジェクトからピースを取得.
                var piece = scene.GetRootGameObjects()[0].GetComponent<IPieceBehaviour>();

                // ピースが [Ready] 状態になるまで待つ.
                yield return new WaitUntil(() => piece.FulfillBehaviourState(BehaviourState.Ready));
            }

            // Ready is sent only after every piece has reached Ready, so no piece is notified
            // while a sibling scene is still warming up.
            for (int i = 0; i < this.domain.currentComposition.scenePaths.Length; i++)
            {
                // パスからロード済みシーンを取り出し.
                var scene = SceneManager.GetSceneByPath(this.domain.currentComposition.scenePaths[i]);

                // 先頭のルートゲームオブジェクトのピースに [Ready] を通知する.
                scene.GetRootGameObjects()[0].GetComponent<IPieceBehaviour>().Ready();
            }

            // Loaded is set before Change fades out, and OrchestraStateRun waits for exactly this
            // value.
            this.domain.loadingCompositionState = LoadingCompositionState.Loaded;
        }

        public CustomYieldInstruction WaitLoadingComposition()
        {
            // The comparison follows enum declaration order, so it holds for Loaded and for any
            // member declared after it.
            return new WaitUntil(() => this.domain.loadingCompositionState >= LoadingCompositionState.Loaded);
        }
    }
}

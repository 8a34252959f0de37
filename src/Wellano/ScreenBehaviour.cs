/*
 * Sets up a screen on awake by registering its use cases on the domain in a fixed order, seeds the
 * layout from two serialized fields, then hands each lifecycle stage to an abstract Screen hook.
 * On destroy it runs the screen hook first, then the stored unsubscribe actions, then removes the
 * use cases.
 */
using System.Collections;
using UnityEngine;

namespace Wellano
{
    public abstract class ScreenBehaviour<T0, T1> : PieceBehaviour<T0, T1>, IScreenBehaviour where T0 : ScreenBehaviour<T0, T1> where T1 : ScreenDomain<T0>, new()
    {
        /// <summary>
        /// Initial layouts applied in AwakePiece; the exterior one starts at its enum's default
        /// value.
        /// </summary>
        [SerializeField] private ScreenInteriorLayout interiorLayoutOrigin = ScreenInteriorLayout.Center;
        [SerializeField] private ScreenExteriorLayout exteriorLayoutOrigin;

        protected sealed override void AwakePiece()
        {
            // ゲームオブジェクト取得
            domain.Add<FindRequiredObjects, FindRequiredObjects>();
            // Invoked before AdjustCanvas, which reads the domain's CanvasRoot and
            // CanvasScalerRoot.
            domain.Get<FindRequiredObjects>().Invoke(transform);

            // キャンバスのサイズ調整
            domain.Add<AdjustCanvas, AdjustCanvas>();
            domain.Get<AdjustCanvas>().Invoke();

            // キャンバスの表示切替
            domain.Add<SetActiveCanvasRoot, SetActiveCanvasRoot>();

            // スクリーンのレイアウト管理
            domain.Add<ManageScreenLayout, ManageScreenLayout>();
            domain.Add<AdjustViewArea, AdjustViewArea>();
            domain.Add<MoveViewArea, MoveViewArea>();

            // スクリーンのレイアウトを取得
            domain.Get<ManageScreenLayout>().SetInteriorLayout(interiorLayoutOrigin);
            domain.Get<ManageScreenLayout>().SetExteriorLayout(exteriorLayoutOrigin);

            // スクリーンのサイズ調整
            var adjustViewArea = domain.Get<AdjustViewArea>();
            adjustViewArea.ObserveScreenEvent();
            adjustViewArea.AddTarget(domain.ViewAreaAdjustHeight, domain.InteriorLayout, ScreenAdjustmentCategory.Height);
            adjustViewArea.AddTarget(domain.ViewAreaAdjustWidth, domain.InteriorLayout, ScreenAdjustmentCategory.Width);

            AwakeScreen();
        }

        protected sealed override IEnumerator WarmUpPiece()
        {
            yield return WarmUpScreen();
        }

        protected sealed override void StartPiece()
        {
            StartScreen();
        }

        protected sealed override void ReadyPiece()
        {
            ReadyScreen();
        }

        protected sealed override void OnDestroyPiece()
        {
            // The subclass hook runs before the screen events are unsubscribed and the use cases
            // removed, so it can still use them.
            OnDestroyScreen();

            // 購読解除
            domain.UnsubscribeScreenEvents();

            // 破棄
            domain.Remove<FindRequiredObjects>();
            domain.Remove<SetActiveCanvasRoot>();
            domain.Remove<ManageScreenLayout>();
            domain.Remove<AdjustViewArea>();
            domain.Remove<MoveViewArea>();
        }


        protected abstract void AwakeScreen();
        protected abstract IEnumerator WarmUpScreen();
        protected abstract void StartScreen();
        protected abstract void ReadyScreen();
        protected abstract void OnDestroyScreen();
    }
}

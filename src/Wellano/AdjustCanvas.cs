/*
 * Binds a screen's root canvas to the screen camera and copies the reference resolution from each
 * adjust-screen event into its canvas scaler, keeping the subscription's Dispose so the screen can
 * later drop it.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Wellano
{
	public class AdjustCanvas : UnitUseCase<IScreenDomain>
	{
		public void Invoke()
		{
			var uManageScreen = Core.Get<Orchestra>().Get<UManageScreen>();

			// カメラを設定
			domain.CanvasRoot.worldCamera = uManageScreen.GetScreenCamera();

			// 画面解像度変更時のイベントを購読
			// NOTE: イベントの優先度がキャンバスの参照解像度の変更が最初には実行されて欲しい.
			domain.UnsubscribeScreenEvents += uManageScreen.SubscribeAdjustScreenEvent((o, args) =>
			{
				OnOrientationChanged(o, args);

			}, CoreDef.ORIENTATION_CHANGED_EVENT_PRIORITY).Dispose;
		}


		/// <summary>
		/// isPortrait in the args is not read here.
		/// </summary>
		private void OnOrientationChanged(object sender, AdjustScreenEventArgs args)
		{
			// キャンバスの参照解像度を更新
			domain.CanvasScalerRoot.referenceResolution = args.referenceResolution;
		}
	}
}

/*
 * Places the view area centered, or one screen away in a direction, according to an exterior
 * layout. It does this either instantly or as an OutCubic DOTween tween, then records the layout
 * through ManageScreenLayout and returns the previous layout.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


namespace Wellano
{
	public class MoveViewArea : UnitUseCase<IScreenDomain>
	{
		public ScreenExteriorLayout Move(ScreenExteriorLayout exteriorLayout)
		{
			ManageScreenLayout manageScreenLayout = this.domain.Get<ManageScreenLayout>();

			domain.ViewArea.anchoredPosition = GetMovePosition(exteriorLayout);

			return manageScreenLayout.SetExteriorLayout(exteriorLayout);
		}

		public ScreenExteriorLayout MoveWithAnimation(ScreenExteriorLayout exteriorLayout, float time)
		{
			ManageScreenLayout manageScreenLayout = this.domain.Get<ManageScreenLayout>();

			domain.ViewArea.DOAnchorPos(GetMovePosition(exteriorLayout), time)
				.SetEase(Ease.OutCubic);

			// The layout is recorded as soon as the tween starts, not when it finishes.
			return manageScreenLayout.SetExteriorLayout(exteriorLayout);
		}

		/// <summary>
		/// Shifts by one actual resolution along a single axis. With resolution (1080, 1920): Up
		/// gives (0, 1920), Down (0, -1920), Right (1080, 0), Left (-1080, 0), Center (0, 0). An
		/// unlisted value returns the full resolution.
		/// </summary>
		private Vector2 GetMovePosition(ScreenExteriorLayout layoutType)
		{
			Vector2 resolution = Core.Get<Orchestra>().Get<UManageScreen>().GetActualResolution();

			switch (layoutType)
			{
				case ScreenExteriorLayout.Center:
					resolution = Vector2.zero;
					break;

				case ScreenExteriorLayout.Up:
					resolution.x = 0f;
					break;

				case ScreenExteriorLayout.Down:
					resolution.x = 0f;
					resolution *= -1f;
					break;

				case ScreenExteriorLayout.Right:
					resolution.y = 0f;
					break;

				case ScreenExteriorLayout.Left:
					resolution.y = 0f;
					resolution *= -1f;
					break;
			}
			return resolution;
		}
	}
}

/*
 * Adjusts registered RectTransforms so the view area fits the offsets for the current resolution
 * and orientation. Enter caches the portrait and landscape offsets once. ObserveScreenEvent routes
 * each screen adjustment event to AdjustTargets. On each event, AdjustTargets stores the event
 * args, moves the view area to the domain's exterior layout, and then offsets every target. A
 * target's first adjustment applies the full offset for the current orientation. Later adjustments
 * apply the difference between the two orientations, because the previous adjustment is still on
 * the RectTransform. Targets added after the first event are adjusted right away.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using System.Collections.Generic;

namespace Wellano
{
	public class AdjustViewArea : UnitUseCase<IScreenDomain>
	{
		/// <summary>
		/// Every registered target, adjusted again on each event. Entries are only ever added here.
		/// </summary>
		protected List<AdjustmentTarget> targetList;
		/// <summary>
		/// Holds the latest event and stays null until the first one arrives. AddTarget uses null
		/// to skip immediate adjustment. CalcViewAreaOffset reads isPortrait from it, so it must
		/// not run before an event.
		/// </summary>
		protected AdjustScreenEventArgs args;

		/// <summary>
		/// Both offsets are read in Enter for the resolution category current at that moment and
		/// are not refreshed afterwards.
		/// </summary>
		protected ViewAreaOffset viewAreaOffsetPortrait;
		protected ViewAreaOffset viewAreaOffsetLandscape;
		
		public override void Enter(IUnitDomain domain)
		{
			base.Enter(domain);

			this.targetList = new List<AdjustmentTarget>();

			UManageScreen uManageScreen = Core.Get<Orchestra>().Get<UManageScreen>();
			ResolutionCategory resolutionCategory = uManageScreen.GetResolutionCategory();
			ScreenOffsets screenOffsets = uManageScreen.GetScreenOffsets();
			viewAreaOffsetPortrait = screenOffsets.GetViewAreaOffset(resolutionCategory, true);
			viewAreaOffsetLandscape = screenOffsets.GetViewAreaOffset(resolutionCategory, false);
		}

		public void ObserveScreenEvent()
		{
			var uManageScreen = Core.Get<Orchestra>().Get<UManageScreen>();
			// The handler looks AdjustViewArea up through the domain when the event fires. The
			// subscription's Dispose is appended to UnsubscribeScreenEvents so the domain can end
			// it later.
			this.domain.UnsubscribeScreenEvents += uManageScreen.SubscribeAdjustScreenEvent(
				(object o, AdjustScreenEventArgs args) => { domain.Get<AdjustViewArea>().AdjustTargets(o, args); }, 0
			).Dispose;
		}

		public void AddTarget(RectTransform rectTransform, ScreenInteriorLayout interiorLayout, ScreenAdjustmentCategory adjustmentCategory)
		{
			var manageScreenLayout = this.domain.Get<ManageScreenLayout>();

			AdjustmentTarget target = new AdjustmentTarget(rectTransform, interiorLayout, adjustmentCategory);
			targetList.Add(target);

			// Before the first event there is no orientation yet, so the target waits for
			// AdjustTargets.
			if (args != null)
			{
				this.domain.Get<MoveViewArea>().Move(domain.ExteriorLayout);
				var viewAreaOffset = CalcViewAreaOffset(target.isFirstAdjust);
				AdjustTarget(target, viewAreaOffset);
				// Cleared so the next adjustment applies only the difference between orientations.
				target.isFirstAdjust = false;
			}
		}

		private void AdjustTargets(object sender, AdjustScreenEventArgs args)
		{
			// Stored first because CalcViewAreaOffset and later AddTarget calls depend on the
			// newest orientation.
			this.args = args;

			this.domain.Get<MoveViewArea>().Move(domain.ExteriorLayout);
			for (int i = 0; i < targetList.Count; i++)
			{
				var viewAreaOffset = CalcViewAreaOffset(targetList[i].isFirstAdjust);
				AdjustTarget(targetList[i], viewAreaOffset);
				targetList[i].isFirstAdjust = false;
			}
		}

		private void AdjustTarget(AdjustmentTarget target, ViewAreaOffset viewAreaOffset)
		{
			// Any other category leaves the target untouched.
			switch (target.adjustmentCategory)
			{
				case ScreenAdjustmentCategory.Height:
					AdjustViewAreaHeight(target.rectTransform, target.interiorLayout, viewAreaOffset);
					break;

				case ScreenAdjustmentCategory.Width:
					AdjustViewAreaWidth(target.rectTransform, target.interiorLayout, viewAreaOffset);
					break;
			}
		}

		/// <summary>
		/// Picks the offset by orientation and by first use. For example, a target first seen in
		/// portrait gets viewAreaOffsetPortrait, and on a later landscape event it gets
		/// viewAreaOffsetLandscape - viewAreaOffsetPortrait.
		/// </summary>
		private ViewAreaOffset CalcViewAreaOffset(bool isFirstAdjust)
		{
			if (this.args.isPortrait)
			{
				if (isFirstAdjust)
				{
					return viewAreaOffsetPortrait;
				}
				else
				{
					return viewAreaOffsetPortrait - viewAreaOffsetLandscape;
				}
			}
			else
			{
				if (isFirstAdjust)
				{
					return viewAreaOffsetLandscape;
				}
				else
				{
					return viewAreaOffsetLandscape - viewAreaOffsetPortrait;
				}
			}
		}

		/// <summary>
		/// Header grows its vertical size by top, and Footer grows by bottom, both through
		/// SetSizeWithCurrentAnchors starting from sizeDelta.y. Center insets both edges: its top
		/// edge moves down by top and its bottom edge moves up by bottom.
		/// </summary>
		private void AdjustViewAreaHeight(RectTransform rectTransform, ScreenInteriorLayout interiorLayout, ViewAreaOffset viewAreaOffset)
		{
			Vector2 offsetMax = rectTransform.offsetMax;
			Vector2 offsetMin = rectTransform.offsetMin;
			Vector2 size = rectTransform.sizeDelta;

			switch (interiorLayout)
			{
				case ScreenInteriorLayout.Header:
					rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y + viewAreaOffset.top);
					break;

				case ScreenInteriorLayout.Center:
					offsetMax.y -= viewAreaOffset.top;
					offsetMin.y += viewAreaOffset.bottom;

					rectTransform.offsetMax = offsetMax;
					rectTransform.offsetMin = offsetMin;
					break;

				case ScreenInteriorLayout.Footer:
					rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y + viewAreaOffset.bottom);
					break;

				case ScreenInteriorLayout.Ignore:
					break;
			}
		}

		/// <summary>
		/// Header, Center and Footer are treated the same here: each is inset horizontally, by left
		/// on the min side and right on the max side.
		/// </summary>
		private void AdjustViewAreaWidth(RectTransform rectTransform, ScreenInteriorLayout interiorLayout, ViewAreaOffset viewAreaOffset)
		{
			Vector2 offsetMax = rectTransform.offsetMax;
			Vector2 offsetMin = rectTransform.offsetMin;

			switch (interiorLayout)
			{
				case ScreenInteriorLayout.Header:
					offsetMax.x -= viewAreaOffset.right;
					offsetMin.x += viewAreaOffset.left;

					rectTransform.offsetMax = offsetMax;
					rectTransform.offsetMin = offsetMin;
					break;

				case ScreenInteriorLayout.Center:
					offsetMax.x -= viewAreaOffset.right;
					offsetMin.x += viewAreaOffset.left;

					rectTransform.offsetMax = offsetMax;
					rectTransform.offsetMin = offsetMin;
					break;

				case ScreenInteriorLayout.Footer:
					offsetMax.x -= viewAreaOffset.right;
					offsetMin.x += viewAreaOffset.left;

					rectTransform.offsetMax = offsetMax;
					rectTransform.offsetMin = offsetMin;
					break;

				case ScreenInteriorLayout.Ignore:
					break;
			}
		}
	}
}

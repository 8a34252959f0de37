/*
 * Sets up screen data on the orchestra. Init creates the adjust-screen event and stores an
 * orientation that matches no real one. SetActualResolution reads the UI root's size, stores it
 * for both orientations, derives the long-over-short aspect ratio and classifies the screen from
 * it.
 */
using UnityEngine;

namespace Wellano
{
    public class UConstructScreen : UnitUseCase<Orchestra>
    {
        internal void Init()
        {
            this.domain.priorityEventAdjustScreen = new PriorityEvent<AdjustScreenEventArgs>();
            // Casting int.MaxValue gives a value outside the defined orientations, so any real
            // orientation read later differs from it.
            this.domain.previousOrientation = (ScreenOrientation)int.MaxValue;
        }

        internal void SetActualResolution()
        {
            // The size is floored to whole pixels when it is stored below.
            Vector2 actualResolution = this.domain.Behaviour.rectTransformSystemRoot.sizeDelta;
            // Any orientation other than the four listed matches no case and leaves the
            // resolutions and ratio unchanged before classification runs.
            switch (Screen.orientation)
            {
                case ScreenOrientation.Portrait:
                case ScreenOrientation.PortraitUpsideDown:
                    this.domain.actualResolutionPortrait = new Vector2Int(Mathf.FloorToInt(actualResolution.x), Mathf.FloorToInt(actualResolution.y));
                    this.domain.actualResolutionLandscape = new Vector2Int(this.domain.actualResolutionPortrait.y, this.domain.actualResolutionPortrait.x);
                    // For example, a 1080x2340 root gives a landscape size of 2340x1080 and a
                    // ratio of 2340/1080, about 2.17.
                    this.domain.screenRatio = (double)domain.actualResolutionPortrait.y / domain.actualResolutionPortrait.x;
                    break;
                case ScreenOrientation.LandscapeLeft:
                case ScreenOrientation.LandscapeRight:
                    this.domain.actualResolutionLandscape = new Vector2Int(Mathf.FloorToInt(actualResolution.x), Mathf.FloorToInt(actualResolution.y));
                    this.domain.actualResolutionPortrait = new Vector2Int(this.domain.actualResolutionLandscape.y, this.domain.actualResolutionLandscape.x);
                    // Portrait is the swapped landscape size, so y is the long side here and the
                    // ratio is again long over short.
                    this.domain.screenRatio = (double)domain.actualResolutionPortrait.y / domain.actualResolutionPortrait.x;
                    break;
            }
            this.SetScreenType();
        }

        protected void SetScreenType()
        {
            // A ratio exactly equal to the threshold counts as Normal. This check reads no
            // platform, so any screen taller than the threshold gets the Android category.
            if (this.domain.screenRatio > CoreDef.OVER_FULL_HD_SCREEN_RATIO)
            {
                this.domain.resolutionCategory = ResolutionCategory.AllScreenDisplay_Android;
            }
            else
            {
                this.domain.resolutionCategory = ResolutionCategory.Normal;
            }
        }
    }
}

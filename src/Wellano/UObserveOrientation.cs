using UnityEngine;

namespace Wellano
{
    public class UObserveOrientation : UnitUseCase<Orchestra>
    {
        /// <summary>
        /// On an orientation change, sets the current orientation and resolutions and raises the
        /// adjust-screen event. The first call always counts as a change, because UConstructScreen
        /// starts previousOrientation outside the real orientations. Orientations other than the
        /// four fixed ones, such as AutoRotation, are ignored.
        /// </summary>
        public void Observe()
        {
            var orientation = Screen.orientation;
            if (orientation == this.domain.previousOrientation)
            {
                return;
            }

            switch (orientation)
            {
                case ScreenOrientation.Portrait:
                case ScreenOrientation.PortraitUpsideDown:
                    this.domain.isPortrait = true;
                    this.domain.referenceResolutionCurrent = this.domain.orchestraSettings.referenceResolutionPortrait;
                    this.domain.actualResolutionCurrent = this.domain.actualResolutionPortrait;
                    break;
                case ScreenOrientation.LandscapeLeft:
                case ScreenOrientation.LandscapeRight:
                    this.domain.isPortrait = false;
                    this.domain.referenceResolutionCurrent = this.domain.orchestraSettings.referenceResolutionLandscape;
                    this.domain.actualResolutionCurrent = this.domain.actualResolutionLandscape;
                    break;
                default:
                    return;
            }

            this.domain.previousOrientation = orientation;
            this.domain.priorityEventAdjustScreen.Raise(this, new AdjustScreenEventArgs(this.domain.isPortrait, this.domain.referenceResolutionCurrent));
        }
    }
}

using System;
using UnityEngine;

namespace Wellano
{
    /// <summary>
    /// Read access to the screen state that Orchestra keeps, and the adjust-screen subscription.
    /// </summary>
    public class UManageScreen : UnitUseCase<Orchestra>
    {
        public ResolutionCategory GetResolutionCategory()
        {
            return this.domain.resolutionCategory;
        }

        public ScreenOffsets GetScreenOffsets()
        {
            return this.domain.orchestraSettings.screenTypeOffsetsDefault;
        }

        public Camera GetScreenCamera()
        {
            return this.domain.Behaviour.cameraScreen;
        }

        public Vector2 GetActualResolution()
        {
            return this.domain.actualResolutionCurrent;
        }

        /// <summary>
        /// Higher priority runs first. Once an orientation has been observed, the handler is also
        /// called at once with the current state, so a screen loaded later is adjusted too.
        /// </summary>
        public IDisposable SubscribeAdjustScreenEvent(EventHandler<AdjustScreenEventArgs> handler, int priority)
        {
            var disposable = this.domain.priorityEventAdjustScreen.Subscribe(handler, priority);

            if (this.domain.previousOrientation != (ScreenOrientation)int.MaxValue)
            {
                handler(this, new AdjustScreenEventArgs(this.domain.isPortrait, this.domain.referenceResolutionCurrent));
            }

            return disposable;
        }

        /// <summary>
        /// A world point as a canvas point relative to the canvas centre, in reference-resolution
        /// units: the camera's orthographic height spans the reference height.
        /// </summary>
        public Vector2 WorldToCanvasPoint(Camera camera, Vector2 worldPoint)
        {
            var unitsToCanvas = this.domain.referenceResolutionCurrent.y / (camera.orthographicSize * 2f);
            var cameraPosition = (Vector2)camera.transform.position;
            return (worldPoint - cameraPosition) * unitsToCanvas;
        }
    }
}

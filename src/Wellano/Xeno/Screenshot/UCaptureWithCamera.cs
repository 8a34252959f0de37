/*
 * Captures an area of what one camera renders. It attaches a ScreenshotTarget to the camera, waits
 * for that component's first rendered frame, reads the area and removes the component. The
 * isCapture gate and the handler work as in UCapture, returning null while a capture runs.
 */
using System.Collections;
using UnityEngine;

namespace Wellano.Xeno.Screenshot
{
    public class UCaptureWithCamera : UnitUseCase<Screenshot>
    {
        public CaptureHandler CaptureFullScreen(Camera camera)
        {
            var fullArea = new Rect(0, 0, Screen.width, Screen.height);
            return CaptureScreen(camera, fullArea);
        }

        public CaptureHandler CapturePartialScreen(Camera camera, Rect rect)
        {
            return CaptureScreen(camera, rect);
        }

        private CaptureHandler CaptureScreen(Camera camera, Rect captureArea)
        {
            if (domain.isCapture)
            {
                return null;
            }
            domain.isCapture = true;

            domain.handler = new CaptureHandler();
            Core.StartCoroutine(() => CaptureScreenInternal(camera, captureArea));
            return domain.handler;
        }

        /// <summary>
        /// If the camera never renders, this wait never ends and isCapture stays set, so every
        /// later capture returns null.
        /// </summary>
        private IEnumerator CaptureScreenInternal(Camera camera, Rect captureArea)
        {
            var target = camera.gameObject.AddComponent<ScreenshotTarget>();
            yield return target.WaitCapture();

            domain.handler.capturedTexture = target.GetTexture2D(captureArea);
            target.Remove();

            domain.isCapture = false;
        }
    }
}

/*
 * Captures a screen area into a new texture at the end of the current frame. The public methods
 * return a CaptureHandler at once, or null while another capture runs. The coroutine later fills
 * the handler's texture and clears isCapture.
 */
using System.Collections;
using UnityEngine;

namespace Wellano.Xeno.Screenshot
{
    public class UCapture : UnitUseCase<Screenshot>
    {
        public CaptureHandler CaptureFullScreen()
        {
            var fullArea = new Rect(0, 0, Screen.width, Screen.height);
            return CaptureScreen(fullArea);
        }

        public CaptureHandler CapturePartialScreen(Rect rect)
        {
            return CaptureScreen(rect);
        }

        private CaptureHandler CaptureScreen(Rect captureArea)
        {
            if (domain.isCapture)
            {
                return null;
            }
            domain.isCapture = true;

            domain.handler = new CaptureHandler();
            Core.StartCoroutine(() => CaptureScreenInternal(captureArea));
            return domain.handler;
        }

        /// <summary>
        /// The texture is sized to the area, with fractions dropped by the int cast, so a width of
        /// 200.7 becomes 200. Reading waits for WaitForEndOfFrame so the frame is fully rendered.
        /// domain.handler still refers to this capture's handler because isCapture blocks new
        /// captures until it is cleared.
        /// </summary>
        private IEnumerator CaptureScreenInternal(Rect captureArea)
        {
            var texture = new Texture2D((int)captureArea.width, (int)captureArea.height, TextureFormat.RGBA32, false);

            yield return new WaitForEndOfFrame();
            texture.ReadPixels(captureArea, 0, 0);
            texture.Apply();
            domain.handler.capturedTexture = texture;

            domain.isCapture = false;
        }
    }
}

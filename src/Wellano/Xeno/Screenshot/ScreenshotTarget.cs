/*
 * Camera component that copies one rendered frame into its own RenderTexture, reads an area of
 * that copy into a Texture2D, and then removes itself.
 */
using System;
using UnityEngine;

namespace Wellano.Xeno.Screenshot
{
    public class ScreenshotTarget : MonoBehaviour
    {
        private RenderTexture renderTexture;

        /// <summary>
        /// The frame is always passed on to destination, so the camera's output still shows. Only
        /// the first frame is copied; later calls return once renderTexture exists.
        /// </summary>
        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination);
            if (renderTexture != null)
            {
                return;
            }
            renderTexture = new RenderTexture(source.width, source.height, 24);
            Graphics.Blit(source, renderTexture);
        }

        public CustomYieldInstruction WaitCapture()
        {
            return new WaitUntil(() => renderTexture != null);
        }

        /// <summary>
        /// ReadPixels reads from RenderTexture.active, so it is set here and cleared afterwards.
        /// The texture has the full render size, and the area's pixels land at its lower-left
        /// corner.
        /// </summary>
        public Texture2D GetTexture2D(Rect captureArea)
        {
            RenderTexture.active = renderTexture;
            var texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGBA32, false);
            texture.ReadPixels(captureArea, 0, 0);
            texture.Apply();

            RenderTexture.active = null;

            return texture;
        }

        public void Remove()
        {
            if (renderTexture != null)
            {
                UnityEngine.Object.Destroy(renderTexture);
            }
            UnityEngine.Object.Destroy(this);
        }
    }
}

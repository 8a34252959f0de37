/*
 * Holds one capture's result. WaitCapture yields until capturedTexture is set, and Unload destroys
 * that texture and clears the field.
 */
using System;
using UnityEngine;

namespace Wellano.Xeno.Screenshot
{
    public class CaptureHandler
    {
        public Texture2D capturedTexture;

        public CustomYieldInstruction WaitCapture()
        {
            return new WaitUntil(() => capturedTexture != null);
        }

        public void Unload()
        {
            UnityEngine.Object.Destroy(capturedTexture);
            capturedTexture = null;
        }
    }
}

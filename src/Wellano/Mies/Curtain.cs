using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Wellano.Mies
{
    /// <summary>
    /// A full-screen image over the screens. FadeIn closes it (alpha 0 to 1) and FadeOut opens it
    /// again; a time of 0 switches at once without waiting a frame.
    /// </summary>
    public class Curtain : MonoBehaviour
    {
        [SerializeField]
        private Image imageCurtain;

        public IEnumerator FadeIn(float time)
        {
            imageCurtain.enabled = true;
            return Fade(0f, 1f, time, true);
        }

        public IEnumerator FadeOut(float time)
        {
            return Fade(1f, 0f, time, false);
        }

        private IEnumerator Fade(float from, float to, float time, bool enabledAfter)
        {
            // Unscaled time, so a paused game still fades.
            var startTime = Time.unscaledTime;
            while (Time.unscaledTime - startTime < time)
            {
                SetAlpha(Mathf.Lerp(from, to, (Time.unscaledTime - startTime) / time));
                yield return null;
            }

            SetAlpha(to);
            imageCurtain.enabled = enabledAfter;
        }

        private void SetAlpha(float alpha)
        {
            var color = imageCurtain.color;
            color.a = alpha;
            imageCurtain.color = color;
        }
    }
}

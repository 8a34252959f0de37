using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Wellano.Mies
{
    /// <summary>
    /// A full-screen image over the screens. FadeIn closes it (alpha 0 to 1) and FadeOut opens it
    /// again; a time of 0 switches at once and waits one frame.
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
            // At least one frame passes, even with a time of 0, so whoever watches the conductor's
            // state sees the state it holds while the curtain moves. Unscaled time, so a paused
            // game still fades.
            var startTime = Time.unscaledTime;
            do
            {
                SetAlpha(Mathf.Lerp(from, to, time > 0f ? (Time.unscaledTime - startTime) / time : 1f));
                yield return null;
            }
            while (Time.unscaledTime - startTime < time);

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

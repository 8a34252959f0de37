/*
 * Switches a serialized UI Image on or off to block touches. It starts disabled in Awake, and
 * UConductor enables it for the whole of a composition change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wellano
{
    public class TouchBlocker : MonoBehaviour
    {
        private void Awake()
        {
            this.Disable();
        }

        // 有効化.
        public void Enable()
        {
            this.cachedTouchBlockerImage.enabled = true;
        }

        // 無効化.
        public void Disable()
        {
            this.cachedTouchBlockerImage.enabled = false;
        }

        [SerializeField]
        private Image cachedTouchBlockerImage;
    }
}

/*
 * Overlay that shows a waiting message. Enable turns the canvas on and sets the text. Disable
 * turns the canvas off and clears the text. Awake calls Disable, so the overlay starts hidden and
 * empty.
 */
using TMPro;
using UnityEngine;

namespace Wellano
{
    public class WaitingFor : MonoBehaviour
    {
        private void Awake()
        {
            this.Disable();
        }

        // 有効.
        public void Enable(string strWaitingFor)
        {
            this.canvas.enabled = true;
            this.textWaitingFor.SetText(strWaitingFor);
        }

        // 無効.
        public void Disable()
        {
            this.canvas.enabled = false;
            this.textWaitingFor.SetText(string.Empty);
        }

        [SerializeField]
        private Canvas canvas;

        [SerializeField]
        private TextMeshProUGUI textWaitingFor;
    }
}

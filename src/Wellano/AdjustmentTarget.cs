/*
 * Bundles a RectTransform with the interior layout and adjustment category to apply to it, and
 * marks each new instance as not yet adjusted by setting isFirstAdjust.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wellano
{
    public class AdjustmentTarget
    {
        public RectTransform rectTransform;
        public ScreenInteriorLayout interiorLayout;
        public ScreenAdjustmentCategory adjustmentCategory;
        /// <summary>
        /// The constructor sets this to true, and nothing in this class clears it.
        /// </summary>
        public bool isFirstAdjust;

        public AdjustmentTarget(RectTransform rectTransform, ScreenInteriorLayout interiorLayout, ScreenAdjustmentCategory adjustmentCategory)
        {
            this.rectTransform = rectTransform;
            this.interiorLayout = interiorLayout;
            this.adjustmentCategory = adjustmentCategory;
            this.isFirstAdjust = true;
        }
    }
}

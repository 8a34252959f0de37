/*
 * A screen piece's domain that holds the canvas, the canvas scaler, the view-area rectangles, the
 * interior and exterior layouts and an unsubscribe callback as settable properties. It assigns
 * none of them itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Wellano
{
    public abstract class ScreenDomain<T1> : PieceDomain<T1>, IScreenDomain where T1 : IScreenBehaviour
    {
        
    #region IScreenDomain implementation

        public Action UnsubscribeScreenEvents { get; set; }
        public Canvas CanvasRoot { get; set; }
        public CanvasScaler CanvasScalerRoot { get; set; }
        public RectTransform ViewArea { get; set; }
        public RectTransform ViewAreaAdjustHeight { get; set; }
        public RectTransform ViewAreaAdjustWidth { get; set; }
        public ScreenInteriorLayout InteriorLayout { get; set; }
        public ScreenExteriorLayout ExteriorLayout { get; set; }

        public IScreenBehaviour IScreenBehaviour
        {
            // This is an explicit cast, so a non-null Behaviour that is not an IScreenBehaviour
            // throws InvalidCastException.
            get { return (IScreenBehaviour)this.Behaviour; }
        }

        #endregion
    }
}

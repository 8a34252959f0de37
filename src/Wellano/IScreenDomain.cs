using System;
using UnityEngine;
using UnityEngine.UI;

namespace Wellano
{
    /// <summary>
    /// The screen's canvas and view-area objects and its layout, shared by the screen use cases.
    /// </summary>
    public interface IScreenDomain : IPieceDomain
    {
        Action UnsubscribeScreenEvents { get; set; }
        Canvas CanvasRoot { get; set; }
        CanvasScaler CanvasScalerRoot { get; set; }
        RectTransform ViewArea { get; set; }
        RectTransform ViewAreaAdjustHeight { get; set; }
        RectTransform ViewAreaAdjustWidth { get; set; }
        ScreenInteriorLayout InteriorLayout { get; set; }
        ScreenExteriorLayout ExteriorLayout { get; set; }
    }
}

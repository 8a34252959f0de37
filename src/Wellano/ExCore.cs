/*
 * Screen-layout enums: resolution class, fitting axis, interior slot and exterior position, plus
 * loading-composition and use-case kinds.
 */
using UnityEngine;

namespace Wellano
{
    public enum ResolutionCategory
    {
        Normal, // Androidだと基本的に当てはまらない(AllScreenDisplay_Androidに入る)
        AllScreenDisplay_iOS, // X系 // つまりiPhone11系はこっち
        AllScreenDisplay_Android
    }

    public enum ScreenAdjustmentCategory
    {
        Height,
        Width,
        Both,
    }
    
    public enum ScreenInteriorLayout
    {
        /// <summary>
        /// Ignore is -1, so the header, center and footer slots keep values 0 to 2.
        /// </summary>
        Ignore = -1,
        Header = 0,
        Center = 1,
        Footer = 2,
    }

    public enum ScreenExteriorLayout
    {
        /// <summary>
        /// Exterior positions are signed around Center at 0: Up and Down are -2 and 2, Right and
        /// Left are -1 and 1.
        /// </summary>
        Up = -2,
        Right = -1,
        Center = 0,
        Left = 1,
        Down = 2,
    }

    public enum LoadingCompositionState
    {
        Unload,
        Accept,
        Loading,
        Loaded,
        Ready,
    }

    public enum UseCaseCategory
    {
        Normal,
        WithData,
    }
}

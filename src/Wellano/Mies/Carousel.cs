/*
 * Carousel axis and slide direction options, each direction naming its start and end edges.
 */
using UniRx;
using UnityEngine;

namespace Wellano.Mies
{
    public enum Axis
    {
        Horizontal,
        Vertical,
    }

    public enum SlideDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }
}

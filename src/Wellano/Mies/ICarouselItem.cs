/*
 * Carousel items expose their RectTransform to the carousel.
 */
using UniRx;
using UnityEngine;

namespace Wellano.Mies
{
    public interface ICarouselItem
    {
        RectTransform GetRectTransform();
    }
}

/*
 * Drives the tutorial spotlight by writing the _HollowX, _HollowY and _Radius floats on the hollow
 * image's material, either tweened with DOTween or set at once.
 */
using DG.Tweening;
using UnityEngine;
using Wellano;

namespace Kitte.ScreenTutorial
{
    public class MoveHollow : UnitUseCase<ScreenTutorialDomain>
    {
        public void Move(Vector2 screenPosition, float duration)
        {
            var target = domain.Behaviour.imageHollow.material;
            // X and Y run as two tweens with equal duration and the same ease, so the hollow
            // travels in a straight line and both arrive together.
            target.DOFloat(screenPosition.x, "_HollowX", duration);
            target.DOFloat(screenPosition.y, "_HollowY", duration);
        }

        public void Scale(float radius, float duration, TweenCallback callback = null)
        {
            var target = domain.Behaviour.imageHollow.material;
            // The callback, if given, runs when the radius tween finishes; ProceedTutorial uses it
            // to hide the screen after the closing animation.
            target.DOFloat(radius, "_Radius", duration).OnComplete(callback);
        }

        public void SetRadius(float radius)
        {
            var target = domain.Behaviour.imageHollow.material;
            target.SetFloat("_Radius", radius);
        }

        public void SetPosition(Vector2 screenPosition)
        {
            var target = domain.Behaviour.imageHollow.material;
            target.SetFloat("_HollowX", screenPosition.x);
            target.SetFloat("_HollowY", screenPosition.y);
        }

    }
    
}

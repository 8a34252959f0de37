/*
 * Tracks up to two touch points in world space, draws a line between them, and reports a cut to
 * the owner when the all-release gesture arrives while both ends exist. Gesture callbacks
 * subscribed in RegisterTouch fill, move and detach the two slots of cutPoints. Update reads those
 * slots to show or hide the end markers, play a sound on each change, place the line and colour it
 * by whether KitteDef reports an indivisible shape on the segment. A slot whose pointer is null
 * keeps its last position, so a lifted end stays anchored until the cut is committed. Dispose runs
 * UnregisterTouch, which drops every subscription at once.
 */
using System;
using Wellano;
using Wellano.Furin;
using Wellano.Gnosis;
using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// One end of the cut line: the pointer that placed it, or null once that finger has been
    /// released, plus its position converted to world space through the given camera.
    /// </summary>
    public class CutPoint
    {
        public Camera   camera;
        public Pointer  pointer;
        public Vector2  position;

        public CutPoint(Pointer pointer, Vector2 position, Camera camera)
        {
            this.camera = camera;
            this.pointer = pointer;
            // ScreenToWorldPoint returns a Vector3; assigning it to the Vector2 field drops z and
            // keeps only x and y.
            this.position = camera.ScreenToWorldPoint(position);
        }

        public void SetPosition(Vector2 position)
        {
            // Converts through the camera captured at construction, so later moves of the same end
            // use the same camera.
            this.position = camera.ScreenToWorldPoint(position);
        }
    }

    public class Cutter : IDisposable
    {
        IUseCutter                  owner;
        LineRenderer                cutLine;
        /// <summary>
        /// Marker transforms for the two line ends; the constructor and Update index both 0 and 1,
        /// so the array needs at least two entries.
        /// </summary>
        Transform[]                 transformCutLinePoints;
        /// <summary>
        /// Always two slots; a null slot means that end has not been placed, and Update draws the
        /// line only when both are set.
        /// </summary>
        CutPoint[]                  cutPoints;
        /// <summary>
        /// Lets Update act only on the change between "both ends set" and "not both set", so
        /// markers toggle and the sound plays once per change rather than every call.
        /// </summary>
        bool                        isActiveCutLine;
        /// <summary>
        /// Multicast delegate that collects each subscription's Dispose so UnregisterTouch can
        /// release them in one call.
        /// </summary>
        Action                      touchEventDispose;

        public Cutter(IUseCutter owner, LineRenderer cutLine, Transform[] transformCutLinePoints)
        {
            this.owner = owner;
            this.cutLine = cutLine;
            this.transformCutLinePoints = transformCutLinePoints;
            isActiveCutLine = false;
            cutPoints = new CutPoint[2];
            transformCutLinePoints[0].gameObject.SetActive(false);
            transformCutLinePoints[1].gameObject.SetActive(false);
        }

        public void Dispose()
        {
            UnregisterTouch();
        }

        public void Update()
        {
            if (cutPoints[0] != null && cutPoints[1] != null)
            {
                if (!isActiveCutLine)
                {
                    transformCutLinePoints[0].gameObject.SetActive(true);
                    transformCutLinePoints[1].gameObject.SetActive(true);
                    Core.Get<IFurin>().Get<UPlay>().PlaySE(Sound.IngameCutter, 1f, false);
                    isActiveCutLine = true;
                }

                cutLine.positionCount = 2;
                // The Vector2 positions convert implicitly to Vector3 with z set to 0.
                cutLine.SetPositions(new Vector3[] { cutPoints[0].position, cutPoints[1].position});
                // Copies only x and y so each marker keeps its own z depth.
                transformCutLinePoints[0].position = new Vector3(cutPoints[0].position.x, cutPoints[0].position.y, transformCutLinePoints[0].position.z);
                transformCutLinePoints[1].position = new Vector3(cutPoints[1].position.x, cutPoints[1].position.y, transformCutLinePoints[1].position.z);

                if (KitteDef.ExistIndivisibleShape(cutPoints[0].position, cutPoints[1].position))
                {
                    cutLine.startColor = KitteDef.COLOR_INDIVISIBLE_CUT_LINE;
                    cutLine.endColor = KitteDef.COLOR_INDIVISIBLE_CUT_LINE;
                }
                else
                {
                    cutLine.startColor = KitteDef.COLOR_DIVISIBLE_CUT_LINE;
                    cutLine.endColor = KitteDef.COLOR_DIVISIBLE_CUT_LINE;
                }
            }
            else
            {
                // Hiding plays the same sound effect as showing.
                if (isActiveCutLine)
                {
                    transformCutLinePoints[0].gameObject.SetActive(false);
                    transformCutLinePoints[1].gameObject.SetActive(false);
                    Core.Get<IFurin>().Get<UPlay>().PlaySE(Sound.IngameCutter, 1f, false);
                    isActiveCutLine = false;
                }
                // Zero positions makes the LineRenderer draw nothing.
                cutLine.positionCount = 0;
            }
        }

        public void RegisterTouch()
        {
            var gesture = Core.Get<IGnosis>().Get<USubscribeGesture>();
            // Subscriptions accumulate in the delegate until UnregisterTouch; Release is
            // subscribed twice, routing to OnAllRelease, which commits the cut, and OnRelease,
            // which only detaches a pointer.
            touchEventDispose += gesture.Subscribe(GestureType.Release, 0, (o, args) => OnAllRelease(o, args)).Dispose;
            touchEventDispose += gesture.Subscribe(GestureType.Release, 1, (o, args) => OnRelease(o, args)).Dispose;
            touchEventDispose += gesture.Subscribe(GestureType.Press, 1, (o, args) => OnOneFingerPress(o, args)).Dispose;
            touchEventDispose += gesture.Subscribe(GestureType.Press, 2,  (o, args) => OnTwoFingerPress(o, args)).Dispose;
            touchEventDispose += gesture.Subscribe(GestureType.Move, 1, (o, args) => OnOneFingerMove(o, args)).Dispose;
            touchEventDispose += gesture.Subscribe(GestureType.Move, 2, (o, args) => OnTwoFingerMove(o, args)).Dispose;
        }

        public void UnregisterTouch()
        {
            // The delegate is cleared after it runs, so a second call, such as Dispose after an
            // explicit UnregisterTouch, does nothing.
            if (touchEventDispose != null)
            {
                touchEventDispose();
                touchEventDispose = null;
            }
        }

        /// <summary>
        /// Forwards to the owner; OnAllRelease calls it with the two world-space end positions.
        /// </summary>
        public void Cut(Vector2 positionA, Vector2 positionB)
        {
            owner.OnCut(positionA, positionB);
        }

        void OnOneFingerPress(object sender, GestureEventArgs args)
        {
            var pointer = args.pointers[0];
            // Always overwrites slot 0 and leaves slot 1 as it was.
            cutPoints[0] = new CutPoint(pointer, pointer.ScreenPosition, owner.GetCamera());
        }

        void OnTwoFingerPress(object sender, GestureEventArgs args)
        {
            // With two pointers in the event, slot i takes pointer i, replacing both ends.
            if (args.pointers.Count == 2)
            {
                for (var i = 0; i < cutPoints.Length; i++)
                {
                    var pointer = args.pointers[i];
                    cutPoints[i] = new CutPoint(pointer, pointer.ScreenPosition, owner.GetCamera());
                }
            }
            else
            {
                // With a single pointer, every slot that is empty or detached takes it; if both
                // slots are empty, both ends start at the same finger.
                var pointer = args.pointers[0];
                for (var i = 0; i < cutPoints.Length; i++)
                {
                    if (cutPoints[i] == null || cutPoints[i].pointer == null)
                    {
                        cutPoints[i] = new CutPoint(pointer, pointer.ScreenPosition, owner.GetCamera());
                    }
                }
            }
        }

        /// <summary>
        /// Clearing both slots hides the line on the next Update and stops OnAllRelease from
        /// cutting.
        /// </summary>
        void OnOverThreeFingerPress(object sender, GestureEventArgs args)
        {
            cutPoints[0] = null;
            cutPoints[1] = null;
        }

        void OnOneFingerMove(object sender, GestureEventArgs args)
        {
            var pointer = args.pointers[0];
            // If any slot is empty, slot 0 is detached and frozen and slot 1 starts at the finger.
            // Example: one press fills slot 0; the first move finds slot 1 null, so slot 0 stays
            // at the press point and slot 1 follows the finger. Later moves find no empty slot and
            // reach the second loop.
            for (var i = 0; i < cutPoints.Length; i++)
            {
                if(cutPoints[i] == null)
                {
                    cutPoints[0].pointer = null;
                    cutPoints[1] = new CutPoint(pointer, pointer.ScreenPosition, owner.GetCamera());
                    return;
                }
            }
            for (var i = 0; i < cutPoints.Length; i++)
            {
                // Only the slot still holding this pointer follows it, so a detached end stays
                // where it was.
                if (cutPoints[i] != null && cutPoints[i].pointer == pointer)
                {
                    cutPoints[i] = new CutPoint(pointer, pointer.ScreenPosition, owner.GetCamera());
                }
            }
        }

        void OnTwoFingerMove(object sender, GestureEventArgs args)
        {
            // Each pointer claims the first empty slot or updates the slot it already holds,
            // whichever the scan reaches first; the scan stops there, so one pointer never fills
            // both slots.
            for(var i = 0; i < args.pointers.Count; i++)
            {
                var pointer = args.pointers[i];
                for (var j = 0; j < cutPoints.Length; j++)
                {
                    if (cutPoints[j] == null)
                    {
                        cutPoints[j] = new CutPoint(pointer, pointer.ScreenPosition, owner.GetCamera());
                        break;
                    }
                    if(cutPoints[j].pointer == pointer)
                    {
                        cutPoints[j].SetPosition(pointer.ScreenPosition);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the pointer but keeps the position, so that end stays fixed and later moves no
        /// longer match it.
        /// </summary>
        void OnRelease(object sender, GestureEventArgs args)
        {
            foreach (var pointer in args.pointers)
            {
                for (var i = 0; i < cutPoints.Length; i++)
                {
                    if (cutPoints[i] != null && cutPoints[i].pointer == pointer)
                    {
                        cutPoints[i].pointer = null;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Cuts only when both ends exist, then clears both slots either way so the next gesture
        /// starts fresh.
        /// </summary>
        void OnAllRelease(object sender, GestureEventArgs args)
        {
            if (cutPoints[0] != null && cutPoints[1] != null)
            {
                Cut(cutPoints[0].position, cutPoints[1].position);
            }
            cutPoints[0] = null;
            cutPoints[1] = null;
        }
    }
}

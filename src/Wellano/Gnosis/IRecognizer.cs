/*
 * Gesture-recognition contracts. A recognizer receives each pointer's created, pressed, moved,
 * released, deleted and canceled calls, has gestures added, and updates them. Each gesture
 * receives lists of pointers along with frame start and finish notifications, and exposes an event
 * raised when it is detected. The enums describe gesture types, gesture phases, pointer-count
 * checks and recognition outcomes.
 */
using System.Collections.Generic;

namespace Wellano.Gnosis
{
    public enum GestureType
    {
        Press,
        Release,
        Move,
        Tap,
        Swipe,
        Joystick,
        Max,
    }

    public enum GestureState
    {
        Instant,
        Begin,
        Ongoing,
        End,
    }

    /// <summary>
    /// Classifies a pointer count against a gesture's allowed range, including crossings of the
    /// minimum, the maximum, or both thresholds.
    /// </summary>
    public enum NumPointersState
    {
        InRange,
        TooFew,
        TooMany,
        CrossMinThreshold,
        CrossMaxThreshold,
        CrossMinMaxThreshold,
    }

    public enum RecognizeState
    {
        Idle,
        Possible,
        Cancelled,
        Failed,
        Recognized,
    }

    public delegate void PointerAction(Pointer pointer);

    public interface IGesture
    {
        Event<GestureEventArgs> OnGestured { get; }
    }

    public interface IRecognizee
    {
        void StartedFrame();

        void FinishedFrame();

        void PressedPointers(IList<Pointer> pointers);

        void MovedPointers(IList<Pointer> pointers);

        void ReleasedPointers(IList<Pointer> pointers);

        void CanceledPointers(IList<Pointer> pointers);
    }

    public interface IRecognizer
    {
        void UpdateGestures();

        void AddGesture(IRecognizee recognizee);

        void CreatedPointer(Pointer pointer);

        void PressedPointer(Pointer pointer);

        void MovedPointer(Pointer pointer);

        void ReleasedPointer(Pointer pointer);

        void DeletedPointer(Pointer pointer);

        void CanceledPointer(Pointer pointer);
    }
}

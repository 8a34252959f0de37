using System.Collections.Generic;
using UnityEngine;

namespace Wellano.Gnosis
{
	/// <summary>
	/// A gesture for one finger count. Each gesture keeps its own list of pressed pointers from the
	/// recognizer's events; a cancelled pointer leaves the list without raising anything.
	/// </summary>
	public abstract class Gesture : IGesture, IRecognizee
	{
		public Event<GestureEventArgs> OnGestured { get; private set; }

		protected int numFingers;
		protected List<Pointer> pressedPointerList = new List<Pointer> ();

		protected Gesture (int numFingers)
		{
			this.numFingers = numFingers;
			OnGestured = new Event<GestureEventArgs> ();
		}

		public virtual void StartedFrame ()
		{
		}

		public virtual void FinishedFrame ()
		{
		}

		public virtual void PressedPointers (IList<Pointer> pointers)
		{
			pressedPointerList.AddRange (pointers);
		}

		public virtual void MovedPointers (IList<Pointer> pointers)
		{
		}

		public virtual void ReleasedPointers (IList<Pointer> pointers)
		{
			RemovePressedPointers (pointers);
		}

		public virtual void CanceledPointers (IList<Pointer> pointers)
		{
			RemovePressedPointers (pointers);
		}

		/// <summary>
		/// Returns the pointers that were pressed.
		/// </summary>
		protected List<Pointer> RemovePressedPointers (IList<Pointer> pointers)
		{
			var removedPointerList = new List<Pointer> ();
			for (int i = 0; i < pointers.Count; i++) {
				if (pressedPointerList.Remove (pointers [i])) {
					removedPointerList.Add (pointers [i]);
				}
			}
			return removedPointerList;
		}

		protected void Raise (IList<Pointer> pointers)
		{
			OnGestured.Raise (this, new GestureEventArgs (pointers));
		}
	}


	/// <summary>
	/// Raised with the newly pressed pointers when a press brings the pressed count to numFingers.
	/// Two fingers landing in one frame give one event with both.
	/// </summary>
	public class GesturePress : Gesture
	{
		public GesturePress (int numFingers) : base (numFingers)
		{
		}

		public override void PressedPointers (IList<Pointer> pointers)
		{
			base.PressedPointers (pointers);

			if (pressedPointerList.Count == numFingers) {
				Raise (pointers);
			}
		}
	}


	/// <summary>
	/// Raised with the released pointers when a release leaves numFingers pressed, so 0 means
	/// every finger is up.
	/// </summary>
	public class GestureRelease : Gesture
	{
		public GestureRelease (int numFingers) : base (numFingers)
		{
		}

		public override void ReleasedPointers (IList<Pointer> pointers)
		{
			var releasedPointerList = RemovePressedPointers (pointers);

			if (releasedPointerList.Count > 0 && pressedPointerList.Count == numFingers) {
				Raise (releasedPointerList);
			}
		}
	}


	/// <summary>
	/// Raised with the moved pressed pointers while numFingers are pressed; with 0, with the moved
	/// pointers while none is pressed (a hovering mouse).
	/// </summary>
	public class GestureMove : Gesture
	{
		public GestureMove (int numFingers) : base (numFingers)
		{
		}

		public override void MovedPointers (IList<Pointer> pointers)
		{
			if (pressedPointerList.Count != numFingers) {
				return;
			}

			if (numFingers == 0) {
				Raise (pointers);
				return;
			}

			var movedPointerList = new List<Pointer> ();
			for (int i = 0; i < pointers.Count; i++) {
				if (pressedPointerList.Contains (pointers [i])) {
					movedPointerList.Add (pointers [i]);
				}
			}

			if (movedPointerList.Count > 0) {
				Raise (movedPointerList);
			}
		}
	}


	/// <summary>
	/// Raised every frame with the pressed pointers while exactly numFingers are held; a handler
	/// reads each pointer's travel since the last frame from PreviousScreenPosition.
	/// </summary>
	public class GestureJoystick : Gesture
	{
		public GestureJoystick (int numFingers) : base (numFingers)
		{
		}

		public override void FinishedFrame ()
		{
			if (numFingers > 0 && pressedPointerList.Count == numFingers) {
				Raise (pressedPointerList);
			}
		}
	}


	/// <summary>
	/// A stroke runs from the first press to the moment no finger is pressed. Finished is asked at
	/// its end when at most numFingers were down together and none was cancelled.
	/// </summary>
	public abstract class GestureStroke : Gesture
	{
		protected float startTime;
		protected int maxNumPointers;
		protected bool isCancelled;
		protected List<Pointer> strokePointerList = new List<Pointer> ();
		protected Dictionary<Pointer, Vector2> startPositionDict = new Dictionary<Pointer, Vector2> ();

		protected GestureStroke (int numFingers) : base (numFingers)
		{
		}

		public override void PressedPointers (IList<Pointer> pointers)
		{
			if (pressedPointerList.Count == 0) {
				startTime = Time.unscaledTime;
				maxNumPointers = 0;
				isCancelled = false;
				strokePointerList.Clear ();
				startPositionDict.Clear ();
			}

			base.PressedPointers (pointers);

			for (int i = 0; i < pointers.Count; i++) {
				strokePointerList.Add (pointers [i]);
				startPositionDict [pointers [i]] = pointers [i].ScreenPosition;
			}
			maxNumPointers = Mathf.Max (maxNumPointers, pressedPointerList.Count);
		}

		public override void ReleasedPointers (IList<Pointer> pointers)
		{
			var releasedPointerList = RemovePressedPointers (pointers);

			if (releasedPointerList.Count > 0 && pressedPointerList.Count == 0 && isCancelled == false && maxNumPointers == numFingers) {
				if (Finished (Time.unscaledTime - startTime)) {
					Raise (strokePointerList);
				}
			}
		}

		public override void CanceledPointers (IList<Pointer> pointers)
		{
			base.CanceledPointers (pointers);
			isCancelled = true;
		}

		/// <summary>
		/// The farthest any stroke pointer is from where it was pressed.
		/// </summary>
		protected float MaxDistance ()
		{
			float maxDistance = 0f;
			for (int i = 0; i < strokePointerList.Count; i++) {
				var pointer = strokePointerList [i];
				maxDistance = Mathf.Max (maxDistance, Vector2.Distance (pointer.ScreenPosition, startPositionDict [pointer]));
			}
			return maxDistance;
		}

		protected abstract bool Finished (float elapsedTime);
	}


	/// <summary>
	/// Raised with the stroke's pointers when numFingers pressed and released quickly without
	/// moving.
	/// </summary>
	public class GestureTap : GestureStroke
	{
		public GestureTap (int numFingers) : base (numFingers)
		{
		}

		protected override bool Finished (float elapsedTime)
		{
			return elapsedTime <= GnosisDef.TAP_TIME && MaxDistance () < GnosisDef.tapDistance;
		}
	}


	/// <summary>
	/// Raised with the stroke's pointers when numFingers were dragged far enough quickly.
	/// </summary>
	public class GestureSwipe : GestureStroke
	{
		public GestureSwipe (int numFingers) : base (numFingers)
		{
		}

		protected override bool Finished (float elapsedTime)
		{
			return elapsedTime <= GnosisDef.SWIPE_TIME && MaxDistance () >= GnosisDef.swipeDistance;
		}
	}
}

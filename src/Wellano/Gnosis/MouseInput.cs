/*
 * Turns Unity mouse and touch input into pointer lifecycle calls on an IRecognizer. MouseInput
 * keeps a single pointer, which is created when the cursor first moves, moved on later position
 * changes, and pressed or released when the button flags change. TouchInput maps each touch
 * fingerId to a Toucher that holds its pointer, and reports release and delete, or cancel, when
 * the touch finishes. Both Dispose methods cancel any pointer they still hold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wellano.Gnosis
{
	public class MouseInput : IDisposable
	{
		public IRecognizer recognizer;

		Pointer mousePointer;
		/// <summary>
		/// Starts as the zero vector, so the pointer is created on the first frame the cursor is
		/// anywhere else.
		/// </summary>
		Vector3 previousPos;

		public MouseInput (IRecognizer recognizer)
		{
			this.recognizer = recognizer;
		}
	
		public void Update ()
		{
			Vector3 mousePos = Input.mousePosition;

			// Only a change of position creates or moves the pointer, so a still cursor produces
			// no move reports.
			if (previousPos != mousePos) {
				if (mousePointer == null) {
					mousePointer = CreatePointer (mousePos);
				} else {
					MovePointer (mousePos);
				}
			}

			// Until the cursor has moved once there is no pointer, and button changes before then
			// are ignored.
			if (mousePointer == null) {
				return;
			}

			// The pointer keeps last frame's flags, so a report happens only when the combined
			// flags differ from them.
			PointerButtonState oldButtonState = mousePointer.ButtonState;
			PointerButtonState newButtonState = CurrentMouseButtonState ();
			if (oldButtonState != newButtonState) {
				UpdateButtonState (oldButtonState, newButtonState);
			}

			previousPos = mousePos;
		}

		public void Dispose ()
		{
			if (mousePointer != null) {
				recognizer.CanceledPointer (mousePointer);
				mousePointer = null;
			}
		}

		/// <summary>
		/// Starting from Nothing, any AnyButtonPressed flag reports a press. From any other state,
		/// any AnyButtonUp flag reports a release.
		/// </summary>
		void UpdateButtonState (PointerButtonState oldButtonState, PointerButtonState newButtonState)
		{
			if (oldButtonState == PointerButtonState.Nothing) {
				if ((newButtonState & PointerButtonState.AnyButtonPressed) != 0) {
					PressPointer ();
				}
			} else {
				if ((newButtonState & PointerButtonState.AnyButtonUp) != 0) {
					ReleasePointer ();
				}
			}

			// Stores the new flags for the next frame's comparison.
			mousePointer.ButtonState = newButtonState;
		}

		/// <summary>
		/// The parameter is a Vector2, so the z of mousePosition is dropped on conversion.
		/// </summary>
		Pointer CreatePointer (Vector2 position)
		{
			Pointer pointer = new Pointer ();
			pointer.ScreenPosition = position;

			recognizer.CreatedPointer (pointer);

			return pointer;
		}

		void PressPointer ()
		{
			recognizer.PressedPointer (mousePointer);
		}

		void MovePointer (Vector2 pos)
		{
			mousePointer.ScreenPosition = pos;
			recognizer.MovedPointer (mousePointer);
		}

		void ReleasePointer ()
		{
			recognizer.ReleasedPointer (mousePointer);
		}

		void CancelPointer ()
		{
			if (mousePointer != null) {
				recognizer.CanceledPointer (mousePointer);
				mousePointer = null;
			}
		}

		/// <summary>
		/// Combines held, down-this-frame and up-this-frame flags for buttons 0 to 2. For example,
		/// a left click that lands this frame gives FirstButtonPressed and FirstButtonDown.
		/// </summary>
		PointerButtonState CurrentMouseButtonState ()
		{
			PointerButtonState buttonState = PointerButtonState.Nothing;

			if (Input.GetMouseButton (0)) {
				buttonState |= PointerButtonState.FirstButtonPressed;
			}

			if (Input.GetMouseButtonDown (0)) {
				buttonState |= PointerButtonState.FirstButtonDown;
			}

			if (Input.GetMouseButtonUp (0)) {
				buttonState |= PointerButtonState.FirstButtonUp;
			}

			if (Input.GetMouseButton (1)) {
				buttonState |= PointerButtonState.SecondButtonPressed;
			}

			if (Input.GetMouseButtonDown (1)) {
				buttonState |= PointerButtonState.SecondButtonDown;
			}

			if (Input.GetMouseButtonUp (1)) {
				buttonState |= PointerButtonState.SecondButtonUp;
			}

			if (Input.GetMouseButton (2)) {
				buttonState |= PointerButtonState.ThirdButtonPressed;
			}

			if (Input.GetMouseButtonDown (2)) {
				buttonState |= PointerButtonState.ThirdButtonDown;
			}

			if (Input.GetMouseButtonUp (2)) {
				buttonState |= PointerButtonState.ThirdButtonUp;
			}

			return buttonState;
		}
	}

	/// <summary>
	/// Pairs a touch's pointer with a recorded phase. TouchInput always stores Began, and it skips
	/// reports for any entry marked Canceled.
	/// </summary>
	public struct Toucher
	{
		public Pointer pointer;
		public TouchPhase phase;

		public Toucher (Pointer pointer, TouchPhase phase = TouchPhase.Began)
		{
			this.pointer = pointer;
			this.phase = phase;
		}
	}

	public class TouchInput : IDisposable
	{
		/// <summary>
		/// Tracked touches, keyed by Unity fingerId.
		/// </summary>
		public Dictionary<int, Toucher> toucherDict;

		IRecognizer recognizer;
		int numPointers;

		public TouchInput (IRecognizer recognizer)
		{
			this.recognizer = recognizer;
			toucherDict = new Dictionary<int, Toucher> ();
		}

		public void Update ()
		{
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch (i);

				Toucher toucher;
				bool isToucherExists = toucherDict.TryGetValue (touch.fingerId, out toucher);

				switch (touch.phase) {
				case TouchPhase.Began:
					// A Began for a finger still tracked first releases and deletes the old
					// pointer, then puts a new pointer in its slot.
					if (isToucherExists && toucher.phase != TouchPhase.Canceled) {
						DeletePointer (toucher.pointer);
						toucherDict [touch.fingerId] = new Toucher (CreatePointer (touch.position), TouchPhase.Began);
					} else {
						toucherDict.Add (touch.fingerId, new Toucher (CreatePointer (touch.position), TouchPhase.Began));
					}
					break;
				// A known finger updates its position and reports a move. An unknown finger is
				// treated as a new touch.
				case TouchPhase.Moved:
					if (isToucherExists) {
						if (toucher.phase != TouchPhase.Canceled) {
							toucher.pointer.ScreenPosition = touch.position;
							recognizer.MovedPointer (toucher.pointer);
						}
					} else {
						toucherDict.Add (touch.fingerId, new Toucher (CreatePointer (touch.position), TouchPhase.Began));
					}

					break;
				case TouchPhase.Ended:
					if (isToucherExists) {
						toucherDict.Remove (touch.fingerId);

						if (toucher.phase != TouchPhase.Canceled) {
							DeletePointer (toucher.pointer);
						}
					} else {
						// An end for an unknown finger still reports created, pressed, released
						// and deleted at the touch position; the recognizer accepts all four
						// within one frame.
						Pointer dummyPointer = CreatePointer (touch.position);
						DeletePointer (dummyPointer);
					}

					break;
				case TouchPhase.Canceled:
					if (isToucherExists) {
						toucherDict.Remove (touch.fingerId);

						if (toucher.phase != TouchPhase.Canceled) {
							CancelPointer (toucher.pointer);
						}
					} else {
						Pointer dummyPointer = CreatePointer (touch.position);
						CancelPointer (dummyPointer);
					}

					break;
				// A Stationary touch only starts tracking an unknown finger; a known finger needs
				// no report.
				case TouchPhase.Stationary:
					if (isToucherExists == false) {
						toucherDict.Add (touch.fingerId, new Toucher (CreatePointer (touch.position), TouchPhase.Began));
					}

					break;
				}
			}
		}

		public void Dispose ()
		{
			foreach (var toucher in toucherDict) {
				if (toucher.Value.phase != TouchPhase.Canceled) {
					CancelPointer (toucher.Value.pointer);
				}
			}
		
			toucherDict.Clear ();
		}

		/// <summary>
		/// A touch pointer is reported created and pressed together, so unlike the mouse pointer it
		/// never exists unpressed.
		/// </summary>
		Pointer CreatePointer (Vector2 position)
		{
			numPointers++;

			Pointer pointer = new Pointer ();
			pointer.ScreenPosition = position;

			recognizer.CreatedPointer (pointer);
			recognizer.PressedPointer (pointer);

			return pointer;
		}

		void DeletePointer (Pointer pointer)
		{
			numPointers--;

			recognizer.ReleasedPointer (pointer);
			recognizer.DeletedPointer (pointer);
		}

		/// <summary>
		/// A cancel reports no release or delete.
		/// </summary>
		void CancelPointer (Pointer pointer)
		{
			numPointers--;

			recognizer.CanceledPointer (pointer);
		}
	}
}

using System;
using UnityEngine;

namespace Wellano.Gnosis
{
	/// <summary>
	/// Button flags of a mouse pointer for one frame; Pressed is held, Down and Up are the edges.
	/// </summary>
	[Flags]
	public enum PointerButtonState
	{
		Nothing = 0,

		FirstButtonPressed = 1 << 0,
		FirstButtonDown = 1 << 1,
		FirstButtonUp = 1 << 2,

		SecondButtonPressed = 1 << 3,
		SecondButtonDown = 1 << 4,
		SecondButtonUp = 1 << 5,

		ThirdButtonPressed = 1 << 6,
		ThirdButtonDown = 1 << 7,
		ThirdButtonUp = 1 << 8,

		AnyButtonPressed = FirstButtonPressed | SecondButtonPressed | ThirdButtonPressed,
		AnyButtonUp = FirstButtonUp | SecondButtonUp | ThirdButtonUp,
	}

	/// <summary>
	/// One finger or the mouse. The input side writes ScreenPosition; the recognizer gives the id
	/// and, each frame, keeps the position of the frame before.
	/// </summary>
	public class Pointer
	{
		public int id;

		public Vector2 ScreenPosition { get; set; }

		public Vector2 PreviousScreenPosition { get; private set; }

		public PointerButtonState ButtonState { get; set; }

		Vector2 framePosition;

		public void Init (int id)
		{
			this.id = id;
			framePosition = ScreenPosition;
			PreviousScreenPosition = ScreenPosition;
		}

		public void UpdatePosition ()
		{
			PreviousScreenPosition = framePosition;
			framePosition = ScreenPosition;
		}
	}
}

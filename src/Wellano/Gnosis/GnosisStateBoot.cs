/*
 * Builds the input pipeline on entry. It initialises GnosisDef and creates the recognizer. It then
 * fills a jagged gesture table indexed by gesture type and then finger index, and registers every
 * gesture with the recognizer. Last, it creates touch and mouse inputs that report to that same
 * recognizer.
 */
namespace Wellano.Gnosis
{
	public class GnosisStateBoot : UnitState<Gnosis>
	{
		public override void Enter ()
		{
			GnosisDef.Init ();

			domain.recognizer = new Recognizer ();

			// Makes one row for each GestureType below Max. SetupGestures must size every one of
			// these rows, because the fill loop reads each row's Length.
			domain.gestures = new Gesture[(int)GestureType.Max][];
			SetupGestures ();

			domain.touchInput = new TouchInput (domain.recognizer);
			domain.mouseInput = new MouseInput (domain.recognizer);
		}

		public override void Exit ()
		{
		}

		protected void SetupGestures ()
		{
			// The row lengths set how many finger slots each type has. For example, Tap gets
			// indices 0 to 3, and USubscribeGesture selects within a row by this index.
			domain.gestures [(int)GestureType.Press] = new Gesture[4];
			domain.gestures [(int)GestureType.Release] = new Gesture[2];
			domain.gestures [(int)GestureType.Move] = new Gesture[4];
			domain.gestures [(int)GestureType.Tap] = new Gesture[4];
			domain.gestures [(int)GestureType.Swipe] = new Gesture[2];
			domain.gestures [(int)GestureType.Joystick] = new Gesture[2];

			for (int i = 0; i < domain.gestures.Length; i++) {
				for (int j = 0; j < domain.gestures [i].Length; j++) {
					// Each gesture is built with its slot index j.
					switch ((GestureType)i) {
						case GestureType.Press:
							domain.gestures [i] [j] = new GesturePress (j);
							break;
				
						case GestureType.Release:
							domain.gestures [i] [j] = new GestureRelease (j);
							break;
				
						case GestureType.Move:
							domain.gestures [i] [j] = new GestureMove (j);
							break;
				
						case GestureType.Tap:
							domain.gestures [i] [j] = new GestureTap (j);
							break;
				
						case GestureType.Swipe:
							domain.gestures [i] [j] = new GestureSwipe (j);
							break;				
						
						case GestureType.Joystick:
							domain.gestures [i] [j] = new GestureJoystick (j);
							break;
					}
				}
			}

			// Registration runs only after the table is full, and it hooks each gesture to the
			// recognizer's frame and pointer events.
			for (int i = 0; i < domain.gestures.Length; i++) {
				for (int j = 0; j < domain.gestures [i].Length; j++) {
					domain.recognizer.AddGesture (domain.gestures [i] [j]);
				}
			}
		}
	}
}

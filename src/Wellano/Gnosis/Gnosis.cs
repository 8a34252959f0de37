/*
 * Shared input state: touch and mouse sources, the recognizer they report to, and gestures grouped
 * by type.
 */
namespace Wellano.Gnosis
{
	public class Gnosis :
		SemiSingletonDomain<GnosisBehaviour>,
		IGnosis,
		ISemiSingletonPass
	{
		public TouchInput touchInput;
		public MouseInput mouseInput;

		public IRecognizer recognizer;

		public Gesture[][] gestures;
	}
}

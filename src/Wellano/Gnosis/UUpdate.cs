/*
 * Per-frame use case for the input domain. The run version polls touch input, then lets the
 * recognizer dispatch this frame's gesture events.
 */
using UnityEngine;

namespace Wellano.Gnosis
{
	public abstract class UUpdate : UnitUseCase<Gnosis>
	{
		public abstract void Update ();
	}


	public class UUpdateInRun : UUpdate
	{
		public override void Update ()
		{
			SendFrameStartedToPointers ();

			domain.touchInput.Update ();
			domain.recognizer.UpdateGestures ();
		}

		protected void SendFrameStartedToPointers ()
		{
		}
	}
}

/*
 * Subscribes a handler to the gesture stored at a given type and finger index in the shared
 * gesture table.
 */
using System;

namespace Wellano.Gnosis
{
    public class USubscribeGesture : UnitUseCase<Gnosis>
	{
		public IDisposable Subscribe (GestureType type, int numFingers, EventHandler<GestureEventArgs> handler)
		{
			return domain.gestures [(int)type] [numFingers].OnGestured.Subscribe (handler);
		}
	}
}

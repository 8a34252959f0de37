using System;
using System.Collections.Generic;

namespace Wellano.Gnosis
{
	/// <summary>
	/// Handlers run in subscription order; disposing a subscription removes its handler.
	/// </summary>
	public class Event<T>
	{
		List<EventHandler<T>> handlerList = new List<EventHandler<T>> ();

		public IDisposable Subscribe (EventHandler<T> handler)
		{
			handlerList.Add (handler);
			return new ActionDisposable (() => handlerList.Remove (handler));
		}

		public void Raise (object sender, T args)
		{
			// A copy, so handlers may subscribe or unsubscribe while the event runs.
			foreach (var handler in handlerList.ToArray ()) {
				handler (sender, args);
			}
		}
	}

	public class GestureEventArgs : EventArgs
	{
		/// <summary>
		/// The pointers the gesture is about, copied, so handlers may keep the list.
		/// </summary>
		public List<Pointer> pointers;

		public GestureEventArgs (IList<Pointer> pointers)
		{
			this.pointers = new List<Pointer> (pointers);
		}
	}
}

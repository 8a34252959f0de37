/*
 * Collects pointer reports and turns them into batched gesture events once per frame. Report
 * methods take a lock and only queue pointers or ids into per-kind sets, so repeats within a frame
 * count once. UpdateGestures raises frame-started, drains the sets, updates the positions of
 * active pointers, and raises created, moved, pressed, released, deleted and cancelled events in
 * that order. It then raises frame-finished.
 */
using System;
using System.Collections.Generic;

namespace Wellano.Gnosis
{
	public class Recognizer : IRecognizer
	{
		public event Action EventFrameStarted;
		public event Action EventFrameFinished;

		public event Action<IList<Pointer>> EventCreatedPointers;
		public event Action<IList<Pointer>> EventMovedPointers;
		public event Action<IList<Pointer>> EventPressedPointers;
		public event Action<IList<Pointer>> EventReleasedPointers;
		public event Action<IList<Pointer>> EventDeletedPointers;
		public event Action<IList<Pointer>> EventCancelledPointers;

		/// <summary>
		/// Guards the pending sets, nextPointerId and activePointerDict, which report methods also
		/// use.
		/// </summary>
		object pointerLock = new object ();

		/// <summary>
		/// Active pointers in the order they were created; these get position updates each frame.
		/// </summary>
		List<Pointer> activePointerList = new List<Pointer> (30);
		/// <summary>
		/// Id lookup for active pointers; report methods check it to drop reports for unknown ids.
		/// </summary>
		Dictionary<int, Pointer> activePointerDict = new Dictionary<int, Pointer> (30);
		/// <summary>
		/// Added on press and removed on release, delete or cancel.
		/// </summary>
		List<Pointer> activePressedPointerList = new List<Pointer> (30);

		/// <summary>
		/// A buffer reused for each batch after creation, so a list handed to a handler is cleared
		/// by the next event.
		/// </summary>
		List<Pointer> cachedPointerList = new List<Pointer> (10);

		/// <summary>
		/// Reports pending since the last drain. Creation is keyed by Pointer because the pointer
		/// must be made active; the other kinds are keyed by id.
		/// </summary>
		HashSet<Pointer> createdPointerHashSet = new HashSet<Pointer> ();
		HashSet<int> movedPointerHashSet = new HashSet<int> ();
		HashSet<int> pressedPointerHashSet = new HashSet<int> ();
		HashSet<int> releasedPointerHashSet = new HashSet<int> ();
		HashSet<int> deletedPointerHashSet = new HashSet<int> ();
		HashSet<int> cancelledPointerHashSet = new HashSet<int> ();

		/// <summary>
		/// Drained copies of the pending sets, cleared at the start of each update.
		/// </summary>
		List<Pointer> createdPointerList = new List<Pointer> (10);
		List<int> movedPointerList = new List<int> (10);
		List<int> pressedPointerList = new List<int> (10);
		List<int> releasedPointerList = new List<int> (10);
		List<int> deletedPointerList = new List<int> (10);
		List<int> cancelledPointerList = new List<int> (10);

		/// <summary>
		/// Ids start at 0 and rise by one per created pointer.
		/// </summary>
		int nextPointerId = 0;

		/// <summary>
		/// Called each frame after touch input is polled. Gestures receive StartedFrame, then the
		/// pointer events, then FinishedFrame.
		/// </summary>
		public void UpdateGestures ()
		{
			// Copying the delegate before the null check keeps it from turning null between the
			// check and the call.
			var eventFrameStarted = EventFrameStarted;
			if (eventFrameStarted != null) {
				eventFrameStarted ();
			}

			UpdateActivePointers ();

			var eventFrameFinished = EventFrameFinished;
			if (eventFrameFinished != null) {
				eventFrameFinished ();
			}
		}

		/// <summary>
		/// Created and deleted events are left out, so gestures learn about pointers only through
		/// press, move, release and cancel.
		/// </summary>
		public void AddGesture (IRecognizee recognizee)
		{
			EventFrameStarted += recognizee.StartedFrame;
			EventFrameFinished += recognizee.FinishedFrame;

			EventPressedPointers += recognizee.PressedPointers;
			EventMovedPointers += recognizee.MovedPointers;
			EventReleasedPointers += recognizee.ReleasedPointers;
			EventCancelledPointers += recognizee.CanceledPointers;
		}

		void UpdateActivePointers ()
		{
			createdPointerList.Clear ();
			movedPointerList.Clear ();
			pressedPointerList.Clear ();
			releasedPointerList.Clear ();
			deletedPointerList.Clear ();
			cancelledPointerList.Clear ();

			// Swap the queued sets into local lists under the lock, then raise events outside it
			// so handlers cannot block input threads. Created pointers join activePointerDict in
			// the same lock, so input threads, which read it under the lock, never miss them.
			lock (pointerLock) {
				if (createdPointerHashSet.Count > 0) {
					createdPointerList.AddRange (createdPointerHashSet);
					foreach (Pointer pointer in createdPointerHashSet) {
						activePointerDict.Add (pointer.id, pointer);
					}
					createdPointerHashSet.Clear ();
				}

				if (movedPointerHashSet.Count > 0) {
					movedPointerList.AddRange (movedPointerHashSet);
					movedPointerHashSet.Clear ();
				}

				if (pressedPointerHashSet.Count > 0) {
					pressedPointerList.AddRange (pressedPointerHashSet);
					pressedPointerHashSet.Clear ();
				}

				if (releasedPointerHashSet.Count > 0) {
					releasedPointerList.AddRange (releasedPointerHashSet);
					releasedPointerHashSet.Clear ();
				}

				if (deletedPointerHashSet.Count > 0) {
					deletedPointerList.AddRange (deletedPointerHashSet);
					deletedPointerHashSet.Clear ();
				}

				if (cancelledPointerHashSet.Count > 0) {
					cancelledPointerList.AddRange (cancelledPointerHashSet);
					cancelledPointerHashSet.Clear ();
				}
			}

			// Positions are updated before any pointer event. Pointers created this frame join
			// activePointerList only later, so they skip this pass.
			for (int i = 0; i < activePointerList.Count; i++) {
				Pointer pointer = activePointerList [i];
				pointer.UpdatePosition ();
			}

			// Kinds are raised in this fixed order whatever order the reports came in. For
			// example, a touch that begins and ends within one frame yields created, pressed,
			// released and deleted in turn.
			if (createdPointerList.Count > 0) {
				UpdateCreatedPointers (createdPointerList);
			}

			if (movedPointerList.Count > 0) {
				UpdateMovedPointers (movedPointerList);
			}

			if (pressedPointerList.Count > 0) {
				UpdatePressedPointers (pressedPointerList);
			}

			if (releasedPointerList.Count > 0) {
				UpdateReleasedPointers (releasedPointerList);
			}

			if (deletedPointerList.Count > 0) {
				UpdateDeletedPointers (deletedPointerList);
			}

			if (cancelledPointerList.Count > 0) {
				UpdateCancelledPointers (cancelledPointerList);
			}
		}

		/// <summary>
		/// The dictionary was already filled under the lock; here the pointers join
		/// activePointerList, and listeners receive the drained list itself.
		/// </summary>
		void UpdateCreatedPointers (List<Pointer> pointerList)
		{
			for (int i = 0; i < pointerList.Count; i++) {
				Pointer pointer = pointerList [i];

				activePointerList.Add (pointer);
			}

			var eventCreatedPointers = EventCreatedPointers;
			if (eventCreatedPointers != null) {
				eventCreatedPointers (pointerList);
			}
		}

		/// <summary>
		/// Ids that are no longer active are dropped, and the event is still raised if none of them
		/// resolve.
		/// </summary>
		void UpdateMovedPointers (List<int> idList)
		{
			cachedPointerList.Clear ();

			for (int i = 0; i < idList.Count; i++) {
				Pointer pointer;
				if (activePointerDict.TryGetValue (idList [i], out pointer)) {
					cachedPointerList.Add (pointer);
				}
			}

			var eventMovedPointers = EventMovedPointers;
			if (eventMovedPointers != null) {
				eventMovedPointers (cachedPointerList);
			}
		}

		/// <summary>
		/// Each resolved pointer is also recorded as pressed.
		/// </summary>
		void UpdatePressedPointers (List<int> idList)
		{
			cachedPointerList.Clear ();

			for (int i = 0; i < idList.Count; i++) {
				Pointer pointer;
				if (activePointerDict.TryGetValue (idList [i], out pointer)) {
					cachedPointerList.Add (pointer);
					activePressedPointerList.Add (pointer);
				}
			}

			var eventPressedPointers = EventPressedPointers;
			if (eventPressedPointers != null) {
				eventPressedPointers (cachedPointerList);
			}
		}

		/// <summary>
		/// Released pointers stay active until they are deleted or cancelled.
		/// </summary>
		void UpdateReleasedPointers (List<int> idList)
		{
			cachedPointerList.Clear ();

			for (int i = 0; i < idList.Count; i++) {
				Pointer pointer;
				if (activePointerDict.TryGetValue (idList [i], out pointer)) {
					cachedPointerList.Add (pointer);
					activePressedPointerList.Remove (pointer);
				}
			}

			var eventReleasedPointers = EventReleasedPointers;
			if (eventReleasedPointers != null) {
				eventReleasedPointers (cachedPointerList);
			}
		}

		/// <summary>
		/// Each resolved pointer leaves every active collection before the event is raised.
		/// </summary>
		void UpdateDeletedPointers (List<int> idList)
		{
			cachedPointerList.Clear ();

			for (int i = 0; i < idList.Count; i++) {
				int id = idList [i];

				Pointer pointer;
				if (activePointerDict.TryGetValue (id, out pointer)) {

					// Only the dictionary is read by report methods, so only its removal needs the
					// lock.
					lock (pointerLock) {
						activePointerDict.Remove (id);
					}
					activePointerList.Remove (pointer);
					activePressedPointerList.Remove (pointer);
					cachedPointerList.Add (pointer);
				}
			}
		
			var eventDeletedPointers = EventDeletedPointers;
			if (eventDeletedPointers != null) {
				eventDeletedPointers (cachedPointerList);
			}
		}

		void UpdateCancelledPointers (List<int> idList)
		{
			cachedPointerList.Clear ();

			for (int i = 0; i < idList.Count; i++) {
				int id = idList [i];

				Pointer pointer;
				if (activePointerDict.TryGetValue (id, out pointer)) {
				
					lock (pointerLock) {
						activePointerDict.Remove (id);
					}
					activePointerList.Remove (pointer);
					activePressedPointerList.Remove (pointer);
					cachedPointerList.Add (pointer);
				}
			}
		
			var eventCancelledPointers = EventCancelledPointers;
			if (eventCancelledPointers != null) {
				eventCancelledPointers (cachedPointerList);
			}
		}

		/// <summary>
		/// Assigns the next id and queues the pointer; it becomes active at the next drain.
		/// </summary>
		public void CreatedPointer (Pointer pointer)
		{
			lock (pointerLock) {
				pointer.Init (nextPointerId);
				createdPointerHashSet.Add (pointer);
				nextPointerId++;
			}
		}

		public void PressedPointer (Pointer pointer)
		{
			if (pointer == null) {
				return;
			}

			lock (pointerLock) {
				// Drops reports for pointers that are neither active nor created since the last
				// drain, such as a release after deletion. The second check lets a pointer created
				// earlier in the same frame be pressed right away.
				if (activePointerDict.ContainsKey (pointer.id) == false && WasPointerAddedThisFrame (pointer) == false) {
					return;
				}

				pressedPointerHashSet.Add (pointer.id);
			}
		}

		public void MovedPointer (Pointer pointer)
		{
			if (pointer == null) {
				return;
			}

			lock (pointerLock) {
				if (activePointerDict.ContainsKey (pointer.id) == false && WasPointerAddedThisFrame (pointer) == false) {
					return;
				}

				movedPointerHashSet.Add (pointer.id);
			}
		}

		public void ReleasedPointer (Pointer pointer)
		{
			if (pointer == null) {
				return;
			}

			lock (pointerLock) {
				if (activePointerDict.ContainsKey (pointer.id) == false && WasPointerAddedThisFrame (pointer) == false) {
					return;
				}

				releasedPointerHashSet.Add (pointer.id);
			}
		}

		public void DeletedPointer (Pointer pointer)
		{
			if (pointer == null) {
				return;
			}

			lock (pointerLock) {
				if (activePointerDict.ContainsKey (pointer.id) == false && WasPointerAddedThisFrame (pointer) == false) {
					return;
				}

				deletedPointerHashSet.Add (pointer.id);
			}
		}

		public void CanceledPointer (Pointer pointer)
		{
			if (pointer == null) {
				return;
			}

			lock (pointerLock) {
				if (activePointerDict.ContainsKey (pointer.id) == false && WasPointerAddedThisFrame (pointer) == false) {
					return;
				}

				cancelledPointerHashSet.Add (pointer.id);
			}
		}

		/// <summary>
		/// Runs inside the caller's lock; true only for pointers created but not yet drained.
		/// </summary>
		bool WasPointerAddedThisFrame (Pointer pointer)
		{
			return createdPointerHashSet.Contains (pointer);
		}
	}
}

// Stand-in for Unity's frame loop, Time, Debug and the coroutine scheduler (the engine does not run here); PlayerLoop.Step/Reset are host-only calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

		public static event Action OnReset;
		public static event Action OnFrame;

		// One frame: async completions, pending Starts, Update, coroutines, LateUpdate, OnFrame, end of frame.
		public static void Step()
		{
			Time.Advance();
			foreach (var op in operations.ToArray())
			{
				operations.Remove(op);
				op.Complete();
			}
			RunStarts();
			Each("Update");
			foreach (var co in coroutines.ToArray()) co.Tick(false);
			Each("LateUpdate");
			OnFrame?.Invoke();
			foreach (var co in coroutines.ToArray()) co.Tick(true);
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in list)
				{
					if (Object.Alive(o)) o.DestroyNow();
				}
			}
		}

		private static void RunStarts()
		{
			while (starts.Count > 0)
			{
				var list = starts.ToArray();
				starts.Clear();
				foreach (var mb in list)
				{
					if (Object.Alive(mb) && !mb.started && mb.isActiveAndEnabled) mb.RunStart();
				}
			}
		}

		private static void Each(string method)
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (Object.Alive(mb) && mb.started && mb.isActiveAndEnabled && mb.Has(method)) mb.Call(method);
			}
		}

		// Destroys every live object at once and forgets every queue, scene and asset; Time goes back to 0.
		public static void Reset()
		{
			foreach (var t in roots.ToArray())
			{
				if (Object.Alive(t)) t.gameObject.DestroyNow();
			}
			Resources.Clear();
			roots.Clear();
			behaviours.Clear();
			starts.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			operations.Clear();
			SceneManagement.SceneManager.Clear();
			Blank.ArrayLengths.Clear();
			Blank.Panels.Clear();
			Blank.Hidden.Clear();
			Time.Clear();
			OnReset?.Invoke();
		}
	}

	public static class Time
	{
		private const float Frame = 1f / 60f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime => Frame;
		public static float unscaledDeltaTime => Frame;
		public static float realtimeSinceStartup => unscaledTime;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			time = frameCount * Frame;
			unscaledTime = time;
		}

		internal static void Clear()
		{
			frameCount = 0;
			time = unscaledTime = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	////////////////////////////////
	// Coroutines and yield instructions

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		private enum Wait { Frame, Seconds, EndOfFrame, Operation, Coroutine }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		private Wait wait;
		private int frame;
		private float until;
		private AsyncOperation operation;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			stack.Push(routine);
			PlayerLoop.coroutines.Add(this);
		}

		internal void Tick(bool endOfFrame)
		{
			if (done) return;
			bool ready = wait switch
			{
				Wait.Frame => !endOfFrame && Time.frameCount > frame,
				Wait.Seconds => !endOfFrame && Time.time >= until,
				Wait.Operation => !endOfFrame && operation.isDone,
				Wait.EndOfFrame => endOfFrame,
				_ => false,
			};
			if (ready) Resume();
		}

		// Runs the routine until it yields something that has to be waited for.
		internal void Resume()
		{
			while (!done)
			{
				if (stack.Count == 0) { Finish(); return; }
				var e = stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
				if (done) return;
				if (!moved) { stack.Pop(); continue; }
				switch (e.Current)
				{
					case IEnumerator inner:
						stack.Push(inner);
						continue;
					case Coroutine c:
						if (c.done) continue;
						wait = Wait.Coroutine;
						c.waiters.Add(this);
						return;
					case WaitForSeconds w:
						wait = Wait.Seconds;
						until = Time.time + w.seconds;
						return;
					case WaitForEndOfFrame _:
						wait = Wait.EndOfFrame;
						return;
					case AsyncOperation op:
						if (op.isDone) continue;
						wait = Wait.Operation;
						operation = op;
						return;
					default:
						wait = Wait.Frame;
						frame = Time.frameCount;
						return;
				}
			}
		}

		private void Finish()
		{
			Stop();
			foreach (var w in waiters.ToArray())
			{
				if (!w.done) w.Resume();
			}
			waiters.Clear();
		}

		internal void Stop()
		{
			done = true;
			PlayerLoop.coroutines.Remove(this);
			owner.coroutines.Remove(this);
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal Action work;
		public bool isDone { get; private set; }
		public float progress => isDone ? 1f : 0f;
		public event Action<AsyncOperation> completed;

		// The work runs at the start of the next frame; until then isDone is false.
		internal AsyncOperation(Action work)
		{
			this.work = work;
			PlayerLoop.operations.Add(this);
		}

		// For subclasses of other stand-ins that finish themselves through Done().
		protected AsyncOperation() { }

		internal void Complete()
		{
			var w = work;
			work = null;
			w?.Invoke();
			Done();
		}

		protected void Done()
		{
			if (isDone) return;
			isDone = true;
			completed?.Invoke(this);
		}
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		internal ResourceRequest(Func<Object> load) : base(null) { work = () => asset = load(); }
	}
}

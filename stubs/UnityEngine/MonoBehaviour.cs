// Stand-in for Unity's Component, Behaviour and MonoBehaviour (the engine does not run here): lifecycle methods found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Lifecycle messages such as Awake, OnEnable, Start and OnDestroy are found by name through
	/// the Reflect cache and called directly. GameObject activation reaches them through
	/// gameObjectActivated and gameObjectDeactivated, and Start is queued in PlayerLoop.starts
	/// rather than called at once. An exception thrown by such a method is logged, and the caller
	/// goes on.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

		internal virtual void gameObjectActivated() { }
		internal virtual void gameObjectDeactivated() { }
		internal virtual void Teardown() { destroyed = true; }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (gameObject.activeInHierarchy) gameObjectDeactivated();
			Teardown();
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (!destroyed && gameObject.activeInHierarchy) EnabledChanged(value);
			}
		}

		public bool isActiveAndEnabled => enabledValue && !destroyed && gameObject.activeInHierarchy;

		internal virtual void EnabledChanged(bool value) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static IEnumerable<MonoBehaviour> Live
		{
			get
			{
				foreach (var mb in PlayerLoop.behaviours.ToArray())
				{
					if (Alive(mb)) yield return mb;
				}
			}
		}

		////////////////////////////////
		// Lifecycle

		internal override void gameObjectActivated()
		{
			if (!awoken)
			{
				awoken = true;
				PlayerLoop.behaviours.Add(this);
				Call("Awake");
				if (destroyed || !gameObject.activeInHierarchy) return;
			}
			if (enabledValue) EnabledChanged(true);
		}

		internal override void gameObjectDeactivated()
		{
			if (onEnabled) { onEnabled = false; Call("OnDisable"); }
			StopAllCoroutines();
		}

		internal override void EnabledChanged(bool value)
		{
			if (value)
			{
				if (!onEnabled) { onEnabled = true; Call("OnEnable"); }
				if (!started) PlayerLoop.starts.Add(this);
			}
			else if (onEnabled)
			{
				onEnabled = false;
				Call("OnDisable");
			}
		}

		internal override void Teardown()
		{
			StopAllCoroutines();
			if (awoken && !destroyed) Call("OnDestroy");
			destroyed = true;
			PlayerLoop.behaviours.Remove(this);
		}

		internal void RunStart()
		{
			started = true;
			var m = Reflect.Find(GetType(), typeof(MonoBehaviour), "Start", 0);
			if (m == null) return;
			var r = Reflect.Invoke(this, m, null);
			if (r is IEnumerator e && !destroyed) StartCoroutine(e);
		}

		internal bool Call(string method) => Reflect.Call(this, typeof(MonoBehaviour), method, null, false);
		// Calls method(arg), or method() when it takes no argument (SendMessage, OnApplicationPause).
		internal bool Call(string method, object arg) => Reflect.Call(this, typeof(MonoBehaviour), method, arg, true);
		internal bool Has(string method) => Reflect.Find(GetType(), typeof(MonoBehaviour), method, 0) != null;

		////////////////////////////////
		// Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Resume();
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.root == routine) co.Stop();
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (var co in coroutines.ToArray()) co.Stop();
		}
	}
}

namespace UnityEngine
{
	// Finds and calls the engine's message methods by name, private ones in base classes included.
	internal static class Reflect
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static bool Call(object target, Type stop, string method, object arg, bool withArg)
		{
			var m = withArg ? Find(target.GetType(), stop, method, 1) : null;
			if (m != null) { Invoke(target, m, new[] { arg }); return true; }
			m = Find(target.GetType(), stop, method, 0);
			if (m != null) { Invoke(target, m, null); return true; }
			return false;
		}

		public static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
		}

		public static MethodInfo Find(Type type, Type stop, string name, int arity)
		{
			if (methods.TryGetValue((type, name, arity), out var found)) return found;
			for (var t = type; t != null && t != stop; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length == arity) { found = m; break; }
				}
				if (found != null) break;
			}
			methods[(type, name, arity)] = found;
			return found;
		}
	}
}

// Stand-in for Unity's UnityEngine.GameObject (the engine does not run here): components, activation and the lifecycle calls they trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each GameObject's components, starting with the transform at index 0, and drives
	/// Awake, OnEnable and OnDisable as activation flows down the tree; destruction tears down the
	/// components depth-first.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool blank;
		// A prefab asset: its behaviours never wake (only Instantiate's copies do).
		internal bool prefab;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			var t = rect ? new RectTransform() : new Transform();
			t.gameObject = this;
			components.Add(t);
			PlayerLoop.roots.Add(t);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public bool activeSelf => activeSelfValue;

		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parentValue)
				{
					var g = t.gameObject;
					if (!g.activeSelfValue || g.prefab || g.destroyed) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was == activeInHierarchy) return;
			if (value) Wake(); else Sleep();
		}

		// Awake/OnEnable for every component in the active part of the subtree (parents first).
		internal void Wake()
		{
			if (!activeInHierarchy) return;
			WakeTree();
		}

		private void WakeTree()
		{
			if (!activeSelfValue || destroyed) return;
			foreach (var c in components.ToArray())
			{
				if (!Alive(c)) continue;
				c.gameObjectActivated();
			}
			foreach (var child in transform.children.ToArray()) child.gameObject.WakeTree();
		}

		internal void Sleep()
		{
			foreach (var c in components.ToArray())
			{
				if (Alive(c)) c.gameObjectDeactivated();
			}
			foreach (var child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelfValue) child.gameObject.Sleep();
			}
		}

		////////////////////////////////
		// Components

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			if (type == typeof(RectTransform)) return transform is RectTransform rt ? rt : Transform.SwapToRect(this);
			var c = (Component)Serialization.NewInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (blank) Blank.Fill(c);
			if (activeInHierarchy) c.gameObjectActivated();
			return c;
		}

		public T GetComponent<T>()
		{
			var c = GetComponent(typeof(T));
			return c == null ? default : (T)(object)c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
			{
				if (Alive(c) && type.IsInstanceOfType(c)) return c;
			}
			// On a blank object, a missing component type is added and returned, where Unity's
			// GetComponent gives null.
			if (blank && type.IsClass && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) && !destroyed)
			{
				return AddComponent(type);
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components)
			{
				if (Alive(c) && c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		/// <summary>
		/// Inactive objects up the chain are searched too, unlike Unity, whose default skips
		/// components on inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parentValue)
			{
				foreach (var c in t.gameObject.components)
				{
					if (Alive(c) && c is T r) return r;
				}
			}
			return default;
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (var c in components.ToArray())
			{
				if (c is MonoBehaviour mb && Alive(mb)) found |= mb.Call(methodName, value);
			}
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		////////////////////////////////
		// Destroy

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Sleep();
			DestroyTree();
			transform.SetParentRaw(null);
			PlayerLoop.roots.Remove(transform);
		}

		private void DestroyTree()
		{
			foreach (var c in components.ToArray()) c.Teardown();
			destroyed = true;
			foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
		}
	}
}

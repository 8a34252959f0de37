// Stand-in for Unity's UnityEngine.Object (the engine does not run here): ids, fake null after Destroy, deferred Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives each object a decreasing negative id and makes a destroyed object equal null and
	/// false. Destroy is queued for the frame loop. Cloning rebuilds the GameObject tree and then
	/// copies serialized fields, with references inside the tree remapped to the copies.
	/// </summary>
	public class Object
	{
		private static int nextId;
		private readonly int id = --nextId;
		internal bool destroyed;
		internal bool destroyQueued;

		private string nameValue = "";
		public string name
		{
			get => this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : nameValue;
			set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else nameValue = value; }
		}

		public int GetInstanceID() => id;
		public override int GetHashCode() => id;
		public override bool Equals(object other) => other is Object o ? Compare(this, o) : (other == null && !Alive(this));
		public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

		internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		private static bool Compare(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
			if (an && bn) return true;
			if (bn) return a.destroyed;
			if (an) return b.destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) => Compare(a, b);
		public static bool operator !=(Object a, Object b) => !Compare(a, b);
		public static implicit operator bool(Object o) => Alive(o);

		////////////////////////////////
		// Destroy

		public static void Destroy(Object obj)
		{
			if (!Alive(obj) || obj.destroyQueued) return;
			obj.destroyQueued = true;
			PlayerLoop.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (Alive(obj)) obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		////////////////////////////////
		// Instantiate

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false);

		private static Object Clone(Object original, Transform parent, bool world)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Serialization.NewInstance(so.GetType());
				Serialization.CopyFields(so, copy, null);
				copy.name = so.name + "(Clone)";
				copy.Enable();
				return copy;
			}
			GameObject src = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			// Any other Object type comes back as the same instance, where Unity's Instantiate
			// returns a new copy.
			if (src == null) return original;
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			var srcT = src.transform;
			if (world || parent == null)
			{
				var (p, r, s) = (srcT.position, srcT.rotation, srcT.lossyScale);
				root.transform.SetParentRaw(parent);
				root.transform.position = p;
				root.transform.rotation = r;
				if (parent == null) root.transform.localScale = s;
			}
			else
			{
				root.transform.SetParentRaw(parent);
			}
			foreach (var pair in map)
			{
				if (pair.Key is Component sc && !(sc is Transform))
				{
					Serialization.CopyFields(sc, pair.Value, map);
				}
			}
			root.Wake();
			return map[original];
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.blank = src.blank;
			go.activeSelfValue = src.activeSelfValue;
			go.layer = src.layer;
			go.tag = src.tag;
			go.isStatic = src.isStatic;
			map[src] = go;
			var st = src.transform;
			go.transform.CopyLocal(st);
			map[st] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || !Alive(c)) continue;
				var nc = (Component)Serialization.NewInstance(c.GetType());
				nc.gameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).enabledValue = b.enabledValue;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in st.children)
			{
				var cc = CloneTree(child.gameObject, map);
				cc.transform.SetParentRaw(go.transform);
			}
			return go;
		}
	}

	// Serialized-field walking shared by Instantiate, blank filling and asset reading.
	internal static class Serialization
	{
		private static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		public static List<FieldInfo> Fields(Type type)
		{
			if (cache.TryGetValue(type, out var list)) return list;
			list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					// Any value type passes IsSerializableType, so a custom struct without
					// [Serializable] is copied too, which Unity's serializer would skip.
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType)) list.Add(f);
				}
			}
			cache[type] = list;
			return list;
		}

		public static object NewInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
		}

		public static bool IsSerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t);
		}

		public static bool IsSerializableClass(Type t) =>
			t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& t.IsDefined(typeof(SerializableAttribute), false);

		public static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		private static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				// A null array, list or serializable class stays null here; Unity's serializer
				// gives such fields an empty instance in the copy.
				case null: return null;
				case Object o: return map != null && map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
				{
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				}
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (IsSerializableClass(t))
			{
				var n = NewInstance(t);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}

// Stand-in for what Unity scenes and prefabs would hold (the engine does not run here): blank objects made up on demand; Blank.ArrayLengths, Panels and Hidden are host-only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Blank
	{
		// Field name -> element count for blank arrays of references (0 when absent).
		public static Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();
		// Field name -> the panel field of the same component whose blank holds the field's blank (element i under element i).
		public static Dictionary<string, string> Panels = new Dictionary<string, string>();
		// Field names whose blanks start hidden.
		public static HashSet<string> Hidden = new HashSet<string>();

		private static readonly List<Type> filling = new List<Type>();

		internal static Vector2 ScreenSize() => new Vector2(Screen.width, Screen.height);

		// Gives every null serialized GameObject/Component reference of c a blank child named after the field.
		internal static void Fill(Component c)
		{
			var type = c.GetType();
			if (c is Transform || filling.Contains(type)) return;
			filling.Add(type);
			try
			{
				// Panels first, so that the fields nested in them find them made.
				foreach (var f in Serialization.Fields(type).OrderBy(f => Panels.ContainsValue(f.Name) ? 0 : 1))
				{
					var ft = f.FieldType;
					if (IsRef(ft))
					{
						if (!Object.Alive(f.GetValue(c) as Object))
						{
							var made = Make(Parent(c, f.Name, -1), f.Name, ft);
							if (Hidden.Contains(f.Name)) (made as GameObject ?? ((Component)made).gameObject).SetActive(false);
							f.SetValue(c, made);
						}
						continue;
					}
					bool isList = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
					var et = ft.IsArray ? ft.GetElementType() : isList ? ft.GetGenericArguments()[0] : null;
					if (et == null || !IsRef(et) || (f.GetValue(c) is ICollection old && old.Count > 0)) continue;
					ArrayLengths.TryGetValue(f.Name, out int n);
					var a = Array.CreateInstance(et, n);
					for (int i = 0; i < n; i++) a.SetValue(Make(Parent(c, f.Name, i), f.Name + i, et), i);
					if (isList)
					{
						var list = (IList)Activator.CreateInstance(ft);
						foreach (var e in a) list.Add(e);
						f.SetValue(c, list);
					}
					else
					{
						f.SetValue(c, a);
					}
				}
			}
			finally
			{
				filling.Remove(type);
			}
		}

		// Where the scene nests the blank of c's field name (element index of an array): under its panel when the host names one that c holds.
		private static Transform Parent(Component c, string name, int index)
		{
			var panel = Panels.TryGetValue(name, out var panelName) ? Serialization.Fields(c.GetType()).FirstOrDefault(f => f.Name == panelName)?.GetValue(c) : null;
			if (panel is IList list) panel = index >= 0 && index < list.Count ? list[index] : null;
			var go = panel as GameObject ?? (panel as Component)?.gameObject;
			return Object.Alive(go) ? go.transform : c.transform;
		}

		private static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

		private static Object Make(Transform parent, string name, Type type)
		{
			if (filling.Contains(type))
			{
				// A reference back to a type being filled: use the one above rather than nest forever.
				for (var t = parent; t != null; t = t.parentValue)
				{
					foreach (var c in t.gameObject.components)
					{
						if (type.IsInstanceOfType(c)) return c;
					}
				}
			}
			var go = Child(parent, name);
			return type == typeof(GameObject) ? go : go.GetComponent(type);
		}

		// A blank child of parent; its RectTransform is as large as the screen.
		internal static GameObject Child(Transform parent, string name)
		{
			var go = New(name);
			go.transform.SetParentRaw(parent);
			return go;
		}

		internal static GameObject New(string name)
		{
			var go = new GameObject(name, true) { blank = true };
			((RectTransform)go.transform).sizeDelta = ScreenSize();
			return go;
		}
	}
}

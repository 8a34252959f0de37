// Stand-in for Unity's Transform and RectTransform (the engine does not run here): a real pose tree; RectTransform stores its values (offsets derived from them as Unity does).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 localPositionValue;
		private Quaternion localRotationValue = Quaternion.identity;
		private Vector3 localScaleValue = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
		public Quaternion localRotation { get => localRotationValue; set => localRotationValue = value; }
		public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }

		public Vector3 position
		{
			get => parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
			set => localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
			set => localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}

		public Vector3 lossyScale => parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);

		public Vector3 TransformPoint(Vector3 p)
		{
			var w = localRotationValue * Vector3.Scale(localScaleValue, p) + localPositionValue;
			return parentValue == null ? w : parentValue.TransformPoint(w);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentValue != null) p = parentValue.InverseTransformPoint(p);
			var l = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
			return new Vector3(Div(l.x, localScaleValue.x), Div(l.y, localScaleValue.y), Div(l.z, localScaleValue.z));
		}

		private static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		////////////////////////////////
		// Hierarchy

		public Transform parent { get => parentValue; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// Unity gives a root object its order among the scene's roots; this stub always gives 0
		/// for a root, and SetSiblingIndex does nothing on a root.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentValue) return;
			if (!worldPositionStays) { SetParentRaw(p); return; }
			var (pos, rot, scale) = (position, rotation, lossyScale);
			SetParentRaw(p);
			position = pos;
			rotation = rot;
			var ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		// Reparents without touching the local pose; runs OnEnable/OnDisable when the activity changes.
		internal void SetParentRaw(Transform p)
		{
			if (p == parentValue) return;
			bool was = !gameObject.destroyed && gameObject.activeInHierarchy;
			if (parentValue != null) parentValue.children.Remove(this); else PlayerLoop.roots.Remove(this);
			parentValue = p;
			if (p != null) p.children.Add(this); else if (!gameObject.destroyed) PlayerLoop.roots.Add(this);
			if (gameObject.destroyed) return;
			bool now = gameObject.activeInHierarchy;
			if (!was && now) gameObject.Wake();
			else if (was && !now) gameObject.Sleep();
		}

		public int GetSiblingIndex() => parentValue == null ? 0 : parentValue.children.IndexOf(this);

		public void SetSiblingIndex(int index)
		{
			if (parentValue == null) return;
			var list = parentValue.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children)
				{
					if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
				}
				// Unity's Find gives null when a child is missing; this stub makes the missing
				// child when the current object is blank and gives null only when it is not.
				if (next == null)
				{
					if (!t.gameObject.blank) return null;
					next = Blank.Child(t, part).transform;
				}
				t = next;
			}
			return t;
		}

		internal void CopyLocal(Transform src)
		{
			localPositionValue = src.localPositionValue;
			localRotationValue = src.localRotationValue;
			localScaleValue = src.localScaleValue;
			if (this is RectTransform d && src is RectTransform s) d.CopyRect(s);
		}

		// AddComponent<RectTransform> on an object with a plain Transform replaces it, as Unity does.
		internal static RectTransform SwapToRect(GameObject go)
		{
			var old = go.transform;
			var rt = new RectTransform { gameObject = go };
			rt.CopyLocal(old);
			rt.parentValue = old.parentValue;
			if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
			else { PlayerLoop.roots.Remove(old); PlayerLoop.roots.Add(rt); }
			foreach (var c in old.children) { c.parentValue = rt; rt.children.Add(c); }
			old.children.Clear();
			old.destroyed = true;
			go.components[0] = rt;
			if (go.blank) rt.sizeDelta = Blank.ScreenSize();
			return rt;
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal = 0, Vertical = 1 }

		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set
			{
				var d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set
			{
				var d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}

		internal RectTransform() { }

		/// <summary>
		/// Unity sets sizeDelta to the size minus the parent's size times (anchorMax - anchorMin);
		/// this stub stores the size as sizeDelta, which matches only when both anchors are equal.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			var s = sizeDelta;
			if (axis == Axis.Horizontal) s.x = size; else s.y = size;
			sizeDelta = s;
		}

		internal void CopyRect(RectTransform s)
		{
			anchoredPosition = s.anchoredPosition;
			sizeDelta = s.sizeDelta;
			anchorMin = s.anchorMin;
			anchorMax = s.anchorMax;
			pivot = s.pivot;
		}
	}
}

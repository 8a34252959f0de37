// Stand-in for Unity's 2D physics (the engine does not run here): RaycastAll against the enabled colliders in world space; bodies keep their values, nothing is simulated.
// Component values are serialized fields so that Instantiate copies them, as Unity copies engine components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
	public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
	public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
	[Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

	public class PhysicsMaterial2D : Object { }

	public sealed class Rigidbody2D : Component
	{
		[field: SerializeField] public float mass { get; set; } = 1f;
		[field: SerializeField] public float drag { get; set; }
		[field: SerializeField] public float angularDrag { get; set; } = 0.05f;
		[field: SerializeField] public float gravityScale { get; set; } = 1f;
		[field: SerializeField] public bool isKinematic { get; set; }
		[field: SerializeField] public RigidbodyConstraints2D constraints { get; set; }
		[field: SerializeField] public RigidbodyInterpolation2D interpolation { get; set; }
		[field: SerializeField] public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
		[field: SerializeField] public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		[field: SerializeField] public Vector2 velocity { get; set; }
		[field: SerializeField] public float angularVelocity { get; set; }
	}

	////////////////////////////////
	// Colliders

	public abstract class Collider2D : Behaviour
	{
		[field: SerializeField] public Vector2 offset { get; set; }
		[field: SerializeField] public PhysicsMaterial2D sharedMaterial { get; set; }

		// The body on this object or the nearest parent, as Unity attaches it.
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parentValue)
				{
					foreach (var c in t.gameObject.components)
					{
						if (c is Rigidbody2D r && Alive(r)) return r;
					}
				}
				return null;
			}
		}

		// Distance along the ray to where it enters the collider (0 when it starts inside), or -1.
		internal abstract float Cast(Vector2 origin, Vector2 dir, float max);

		protected float CastPaths(IEnumerable<Vector2[]> localPaths, Vector2 origin, Vector2 dir, float max)
		{
			var t = transform;
			float best = float.PositiveInfinity;
			int crossings = 0;
			foreach (var path in localPaths)
			{
				for (int i = 0; i < path.Length; i++)
				{
					Vector2 a = t.TransformPoint(path[i] + offset), b = t.TransformPoint(path[(i + 1) % path.Length] + offset);
					if ((a.y > origin.y) != (b.y > origin.y) && origin.x < a.x + (origin.y - a.y) / (b.y - a.y) * (b.x - a.x)) crossings++;
					Vector2 e = b - a, w = a - origin;
					float den = dir.x * e.y - dir.y * e.x;
					if (Math.Abs(den) < 1e-12f) continue;
					float s = (w.x * e.y - w.y * e.x) / den, u = (w.x * dir.y - w.y * dir.x) / den;
					if (s >= 0 && s <= max && u >= 0 && u <= 1 && s < best) best = s;
				}
			}
			if (crossings % 2 == 1) return 0f;
			return float.IsPositiveInfinity(best) ? -1f : best;
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		[SerializeField] private List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

		public Vector2[] points { get => (Vector2[])paths[0].Clone(); set => paths[0] = (Vector2[])(value ?? new Vector2[0]).Clone(); }
		public int pathCount => paths.Count;

		public void SetPath(int index, Vector2[] points)
		{
			while (paths.Count <= index) paths.Add(new Vector2[0]);
			paths[index] = (Vector2[])points.Clone();
		}

		internal override float Cast(Vector2 origin, Vector2 dir, float max) => CastPaths(paths, origin, dir, max);
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[field: SerializeField] public Vector2 size { get; set; } = Vector2.one;

		internal override float Cast(Vector2 origin, Vector2 dir, float max)
		{
			float x = size.x * 0.5f, y = size.y * 0.5f;
			return CastPaths(new[] { new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) } }, origin, dir, max);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		[field: SerializeField] public float radius { get; set; } = 0.5f;

		// The world radius follows the larger of the x and y scales, as in Unity.
		internal override float Cast(Vector2 origin, Vector2 dir, float max)
		{
			Vector2 c = transform.TransformPoint(offset);
			var s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			Vector2 m = origin - c;
			float cc = Vector2.Dot(m, m) - r * r;
			if (cc <= 0) return 0f;
			float b = Vector2.Dot(m, dir), disc = b * b - cc;
			if (b > 0 || disc < 0) return -1f;
			float d = -b - (float)Math.Sqrt(disc);
			return d <= max ? d : -1f;
		}
	}

	////////////////////////////////
	// Raycasts

	public struct RaycastHit2D
	{
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
	}

	public static class Physics2D
	{
		// One hit per collider (where the ray enters it, or its origin when it starts inside), nearest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var root in PlayerLoop.roots.ToArray()) Collect(root, origin, dir, distance, layerMask, hits);
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		private static void Collect(Transform t, Vector2 origin, Vector2 dir, float distance, int layerMask, List<RaycastHit2D> hits)
		{
			var go = t.gameObject;
			if (!Object.Alive(go) || !go.activeSelf || go.prefab) return;
			if ((layerMask & (1 << go.layer)) != 0)
			{
				foreach (var c in go.components.ToArray())
				{
					if (!(c is Collider2D col) || !Object.Alive(col) || !col.enabled) continue;
					float d = col.Cast(origin, dir, distance);
					if (d < 0) continue;
					hits.Add(new RaycastHit2D { collider = col, point = origin + dir * d, distance = d, fraction = float.IsInfinity(distance) ? 0f : d / distance });
				}
			}
			foreach (var child in t.children.ToArray()) Collect(child, origin, dir, distance, layerMask, hits);
		}
	}
}

// Tests of the slicing library (J20-J22), called the way the game calls it: pieces made by
// SliceableMeshCreator from outline points, cut by MeshSlicer2D.Slice with world stroke ends.
using System.Collections.Generic;
using System.Linq;
using MeshSlicer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class SlicerTests
	{
		public SlicerTests()
		{
			PlayerLoop.Reset();
		}

		private static Vector2[] Square(float x0, float y0, float x1, float y1)
		{
			return new[] { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x1, y1), new Vector2(x0, y1) };
		}

		// A U open at the top: x -2..2, y -2..2, notch x -1..1, y 0..2 (counterclockwise).
		private static readonly Vector2[] U =
		{
			new Vector2(-2, -2), new Vector2(2, -2), new Vector2(2, 2), new Vector2(1, 2),
			new Vector2(1, 0), new Vector2(-1, 0), new Vector2(-1, 2), new Vector2(-2, 2),
		};

		/// <summary>
		/// As ContentGame.Stage builds a shape: a source object with a Rigidbody2D and a
		/// PolygonCollider2D, and one bounds box over the points.
		/// </summary>
		private static SliceableMesh Shape(Vector2[] points, float mass = 1f)
		{
			var source = new GameObject("origin");
			var rigidbody = source.AddComponent<Rigidbody2D>();
			rigidbody.mass = mass;
			var bounds = new Bounds
			{
				max = new Vector2(points.Max(p => p.x), points.Max(p => p.y)),
				min = new Vector2(points.Min(p => p.x), points.Min(p => p.y)),
			};
			var property = new SliceableMeshProperty { tag = "Untagged", color = Color.white, bounds = bounds, sliceType = SliceType.Divisible };
			return SliceableMeshCreator.Create(property, source.transform, rigidbody, source.AddComponent<PolygonCollider2D>(), null, points, true);
		}

		private static List<SliceInfo> Slice(Vector2 a, Vector2 b)
		{
			var infos = new List<SliceInfo>();
			MeshSlicer2D.Slice(a, b, true, ref infos);
			PlayerLoop.Step();
			return infos;
		}

		private static float Area(GameObject piece)
		{
			return Mathf.Abs(MeshSlicerDef.Area(piece.GetComponent<PolygonCollider2D>().points));
		}

		////////////////////////////////
		// J20

		[Fact]
		public void Slice_CutsACrossedShapeIntoPiecesWithMeshColliderAndBody()
		{
			var square = Shape(Square(-1, -1, 1, 1), 2f);
			var whole = Mathf.Abs(MeshSlicerDef.Area(square.cachedPolygonCollider2D.points));

			var infos = Slice(new Vector2(0.5f, -3), new Vector2(0.5f, 3));

			var info = Assert.Single(infos);
			Assert.Null(info.SlicedObject);
			Assert.False(square != null);
			Assert.Equal(new Vector2(0.5f, -1), info.SliceEnterWorldPosition);
			Assert.Equal(new Vector2(0.5f, 1), info.SliceExitWorldPosition);
			Assert.Equal(2, info.ChildObjects.Count);
			Assert.Equal(whole, info.ChildObjects.Sum(Area), 3);
			foreach (var piece in info.ChildObjects)
			{
				Assert.Equal(2f * Area(piece) / whole, piece.GetComponent<Rigidbody2D>().mass, 3);
				var mesh = piece.GetComponent<MeshFilter>().mesh;
				Assert.Equal(piece.GetComponent<PolygonCollider2D>().points.Length, mesh.vertices.Length);
				Assert.Equal(Area(piece), AreaCalculator.CalcArea(mesh), 3);
			}
			Assert.True(info.ChildObjects.All(p => p.GetComponent<PolygonCollider2D>().points.All(v => v.x <= 0.5001f) || p.GetComponent<PolygonCollider2D>().points.All(v => v.x >= 0.4999f)));
		}

		[Fact]
		public void Slice_Rules_EndInside_TinyPieces_ConvexAndConcave_HitCounts()
		{
			// An end inside the shape: skipped, the shape stays whole.
			var inside = Shape(Square(-1, -1, 1, 1));
			Assert.Empty(Slice(new Vector2(0, -3), new Vector2(0, 0.5f)));
			Assert.True(inside != null && inside.gameObject.activeSelf);
			Object.Destroy(inside.gameObject);
			PlayerLoop.Step();

			// A cut hugging an edge: the sliver under the area threshold is not made.
			var edge = Shape(Square(-1, -1, 1, 1));
			var sliver = 0.001f;
			Assert.True(2f * sliver < MeshSlicerDef.MINIMUM_AREA_THRESHOLD_TO_CREATE_POLYGON);
			var info = Assert.Single(Slice(new Vector2(1 - sliver, -3), new Vector2(1 - sliver, 3)));
			var piece = Assert.Single(info.ChildObjects);
			Assert.True(Area(piece) > 1.9f);
			Object.Destroy(piece);
			PlayerLoop.Step();

			// Concave: one stroke across both arms of a U gives three pieces (the convex slicer
			// would give two); the pieces keep the whole area.
			Assert.False(MeshSlicerDef.IsConvex(U.ToList()));
			var u = Shape(U);
			info = Assert.Single(Slice(new Vector2(-3, 1), new Vector2(3, 1)));
			Assert.Equal(3, info.ChildObjects.Count);
			Assert.Equal(Mathf.Abs(MeshSlicerDef.Area(U)), info.ChildObjects.Sum(Area), 3);
			foreach (var p in info.ChildObjects) Object.Destroy(p);
			PlayerLoop.Step();

			// Hit counts that differ: a second shape whose edge holds the stroke's start is hit by
			// the cast from that start only, so nothing is cut, not even the crossed shape.
			var crossed = Shape(Square(-1, -1, 1, 1));
			var touched = Shape(Square(2, 0, 3, 1));
			Vector2 a = new Vector2(2.2f, 0), b = new Vector2(-3, -0.8f);
			var dir = (b - a).normalized;
			var startHits = Physics2D.RaycastAll(a, dir, Vector2.Distance(a, b), ~0).Length;
			var endHits = Physics2D.RaycastAll(b, -dir, Vector2.Distance(a, b), ~0).Length;
			Assert.NotEqual(startHits, endHits);
			Assert.Empty(Slice(a, b));
			Assert.True(crossed != null && crossed.gameObject.activeSelf);
			// The same stroke with the touched shape gone cuts the crossed one.
			Object.Destroy(touched.gameObject);
			PlayerLoop.Step();
			Assert.Equal(2, Assert.Single(Slice(a, b)).ChildObjects.Count);
		}

		////////////////////////////////
		// J21

		[Fact]
		public void Creator_AndConverter_BuildSliceableObjects()
		{
			// From points: collider and mesh carry the points, the mesh covers the outline.
			var u = Shape(U, 3f);
			Assert.Equal(U, u.cachedPolygonCollider2D.points);
			var mesh = u.cachedMeshFilter.mesh;
			Assert.Equal(U.Select(p => (Vector3)p), mesh.vertices);
			Assert.Equal((U.Length - 2) * 3, mesh.triangles.Length);
			Assert.Equal(Mathf.Abs(MeshSlicerDef.Area(U)), AreaCalculator.CalcArea(mesh), 3);
			Assert.Equal(3f, u.cachedRigidBody2D.mass);
			Assert.Same(u.gameObject.GetComponent<SliceableMesh>(), u);
			// Its outline runs round the collider points and back to the first.
			u.CreateOutline();
			var line = u.GetComponent<LineRenderer>();
			Assert.Equal(U.Length + 1, line.positionCount);
			Assert.Equal((Vector3)U[0], line.GetPosition(U.Length));

			// From a SpriteRenderer: the sprite's own vertices and triangles, texture coordinates
			// from its rect, parented like the source.
			var parent = new GameObject("parent");
			var go = new GameObject("sprite");
			go.transform.SetParent(parent.transform);
			go.transform.position = new Vector3(2, 3, 0);
			var renderer = go.AddComponent<SpriteRenderer>();
			renderer.sprite = new Sprite();
			renderer.sortingOrder = 3;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<PolygonCollider2D>();
			var sprite = renderer.sprite;
			var made = SliceableMeshConverter.FromSpriteRenderer(renderer, SliceType.Indivisible);
			Assert.Equal(sprite.vertices.Select(p => (Vector3)p), made.cachedMeshFilter.mesh.vertices);
			Assert.Equal(sprite.triangles.Select(i => (int)i), made.cachedMeshFilter.mesh.triangles);
			Assert.Equal(sprite.vertices, made.cachedPolygonCollider2D.points);
			Assert.Equal(SliceType.Indivisible, made.property.sliceType);
			Assert.Equal(3, made.property.sortingOrder);
			Assert.Equal(go.GetInstanceID(), made.property.parentInstanceID);
			Assert.Equal(sprite.textureRect.xMax / sprite.texture.width, made.property.maxCoords.x, 4);
			Assert.Same(parent.transform, made.cachedTransform.parent);
			Assert.Equal(go.transform.position, made.cachedTransform.position);
		}

		////////////////////////////////
		// J22

		[Fact]
		public void Geometry_AreaConvexityTriangulationSideAndInside()
		{
			var side = 2f;
			var square = Square(0, 0, side, side);
			var reversed = square.Reverse().ToArray();
			Assert.Equal(side * side, MeshSlicerDef.Area(square));
			Assert.Equal(-side * side, MeshSlicerDef.Area(reversed));
			var list = reversed.ToList();
			Assert.Equal(side * side, MeshSlicerDef.GetArea(ref list));
			Assert.Equal(MeshSlicerDef.Area(square), MeshSlicerDef.Area(ref list) * -1f);

			Assert.True(MeshSlicerDef.IsConvex(square.ToList()));
			Assert.True(MeshSlicerDef.IsConvex(list));
			Assert.False(MeshSlicerDef.IsConvex(U.ToList()));
			// Vertex 0 in line with its neighbours makes no turn; the U is still concave.
			Assert.False(MeshSlicerDef.IsConvex(new[] { new Vector2(0, -2) }.Concat(U.Skip(1)).Append(U[0]).ToList()));

			// Ear clipping: n - 2 triangles over valid indices that add up to the outline's area,
			// for either winding.
			foreach (var outline in new[] { U, U.Reverse().ToArray() })
			{
				var indices = MeshSlicerDef.Triangulate(outline.ToList());
				Assert.Equal((outline.Length - 2) * 3, indices.Length);
				var sum = 0f;
				for (var i = 0; i < indices.Length; i += 3)
				{
					var triangle = new List<Vector2> { outline[indices[i]], outline[indices[i + 1]], outline[indices[i + 2]] };
					sum += MeshSlicerDef.GetArea(ref triangle);
				}
				Assert.Equal(Mathf.Abs(MeshSlicerDef.Area(outline)), sum, 4);
				var mesh = new Mesh { vertices = outline.Select(p => (Vector3)p).ToArray(), triangles = indices };
				Assert.Equal(sum, AreaCalculator.CalcArea(mesh), 4);
			}
			Assert.Empty(MeshSlicerDef.Triangulate(new List<Vector2> { Vector2.zero, Vector2.one }));

			// Side of a line: left negative, right positive, on it zero.
			Vector2 s = Vector2.zero, e = new Vector2(4, 0);
			Assert.True(MeshSlicerDef.DetermineSide(s, e, new Vector2(1, 1)) < 0);
			Assert.True(MeshSlicerDef.DetermineSide(new Line(s, e), new Vector2(1, -1)) > 0);
			Assert.Equal(0f, MeshSlicerDef.DetermineSide(s, e, new Vector2(2, 0)));

			// Point in polygon, concave and either winding: the notch of the U is outside.
			foreach (var o in new[] { U.ToList(), U.Reverse().ToList() })
			{
				var outline = o;
				Assert.True(MeshSlicer2D.IsPointInsidePolygon(new Vector2(-1.5f, 1.5f), ref outline));
				Assert.True(MeshSlicer2D.IsPointInsidePolygon(new Vector2(0, -1), ref outline));
				Assert.False(MeshSlicer2D.IsPointInsidePolygon(new Vector2(0, 1), ref outline));
				Assert.False(MeshSlicer2D.IsPointInsidePolygon(new Vector2(3, 0), ref outline));
			}
		}
	}
}

/*
 * Builds a new sliced piece in two steps. CreateSliceableMesh makes a GameObject with the
 * SliceableMesh, Rigidbody2D, PolygonCollider2D, MeshRenderer and MeshFilter components, and
 * copies the parent's settings, placement and physics onto it. CreateMesh then turns the polygon
 * into a Mesh with vertex colors, triangles and UVs, which is assigned to the new filter.
 * Triangles come from the caller when given, otherwise from ear-clipping or a convex fan depending
 * on isConcave.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// Provides methods to create <see cref="SliceableMesh"/>
    /// </summary>
    public static class SliceableMeshCreator
    {
        #region Create

        /// <summary>
        /// When no triangle list is given, the mesh is triangulated from polygonPoints.
        /// </summary>
        public static SliceableMesh Create(SliceableMeshProperty propertyParent,
                                           Transform transformParent,
                                           Rigidbody2D rigidBody2DParent,
                                           PolygonCollider2D polygonCollider2DParent,
                                           Material materialParent,
                                           Vector2[] polygonPoints,
                                           bool isConcave)
        {
            return Create(propertyParent,
                          transformParent,
                          rigidBody2DParent,
                          polygonCollider2DParent,
                          materialParent,
                          polygonPoints,
                          isConcave, null);
        }

        /// <summary>
        /// polygonPoints are in the parent's local space, since the new object copies the parent's
        /// transform. A non-null triangles array is used as given and must index into
        /// polygonPoints.
        /// </summary>
        public static SliceableMesh Create(SliceableMeshProperty propertyParent,
                                           Transform transformParent,
                                           Rigidbody2D rigidBody2DParent,
                                           PolygonCollider2D polygonCollider2DParent,
                                           Material materialParent,
                                           Vector2[] polygonPoints,
                                           bool isConcave,
                                           int[] triangles)
        {
            var sliceableMesh = CreateSliceableMesh(propertyParent,
                                                    transformParent,
                                                    rigidBody2DParent,
                                                    polygonCollider2DParent,
                                                    materialParent,
                                                    polygonPoints);

            // CreateMesh reads only the property and the points, so the two steps share nothing
            // beyond propertyParent.
            sliceableMesh.cachedMeshFilter.mesh = CreateMesh(propertyParent, polygonPoints, isConcave, triangles);
            
            return sliceableMesh;
        }
        #endregion
        #region CreateSliceableMesh
        /// <summary>
        /// This method creates a <see cref="SliceableMesh"/> from the registered <see cref="SliceableMeshProperty"/>, but does not set the mesh.
        /// <para>
        /// この関数は登録された<see cref="SliceableMeshProperty"/>から<see cref="SliceableMesh"/>を作成しますがメッシュを設定しません。
        /// </para>
        /// </summary>
        /// <param name="propertyParent">Parent <see cref="SliceableMeshProperty"/>.</param>
        /// <param name="transformParent">Parent <see cref="Transform"/>.</param>
        /// <param name="rigidBody2DParent">Parent <see cref="Rigidbody2D"/>.</param>
        /// <param name="polygonCollider2DParent">Parent <see cref="PolygonCollider2D"/>.</param>
        /// <param name="materialParent">Parent <see cref="Material"/>.</param>
        /// <param name="polygonPoints">Vertices created by slicing.</param>
        /// <returns>Created <see cref="SliceableMesh"/>.</returns>
        private static SliceableMesh CreateSliceableMesh(SliceableMeshProperty propertyParent,
                                                         Transform transformParent,
                                                         Rigidbody2D rigidBody2DParent,
                                                         PolygonCollider2D polygonCollider2DParent,
                                                         Material materialParent,
                                                         Vector2[] polygonPoints)
        {
            var gameObject = new GameObject();
            var transform = gameObject.transform;
            // SliceableMesh is added while the object has no SpriteRenderer, so its Awake keeps
            // the new piece.
            var sliceableMesh = gameObject.AddComponent<SliceableMesh>();
            var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
            var polygonCollider2D = gameObject.AddComponent<PolygonCollider2D>();
            var meshRenderer = gameObject.AddComponent<MeshRenderer>();
            var meshFilter = gameObject.AddComponent<MeshFilter>();

            sliceableMesh.property = new SliceableMeshProperty(propertyParent);

            sliceableMesh.cachedGameObject = gameObject;
            sliceableMesh.cachedTransform = transform;
            sliceableMesh.cachedRigidBody2D = rigidbody2D;
            sliceableMesh.cachedPolygonCollider2D = polygonCollider2D;
            sliceableMesh.cachedMeshRenderer = meshRenderer;
            sliceableMesh.cachedMeshFilter = meshFilter;

            gameObject.tag = propertyParent.tag;
            gameObject.layer = propertyParent.layer;

            // Parenting to the source's parent makes the piece a sibling, so local scale plus
            // world position and rotation reproduce the source's placement.
            transform.parent = transformParent.parent;
            transform.position = transformParent.position;
            transform.rotation = transformParent.rotation;
            transform.localScale = transformParent.localScale;

            // Without a source Rigidbody2D the new body keeps Unity's defaults; otherwise its
            // mass, damping, gravity, constraints, modes and current velocities are copied, so the
            // piece carries on the parent's motion.
            if (rigidBody2DParent != null)
            {
                rigidbody2D.mass = rigidBody2DParent.mass;
                rigidbody2D.drag = rigidBody2DParent.drag;
                rigidbody2D.angularDrag = rigidBody2DParent.angularDrag;
                rigidbody2D.gravityScale = rigidBody2DParent.gravityScale;
                rigidbody2D.constraints = rigidBody2DParent.constraints;
                rigidbody2D.isKinematic = rigidBody2DParent.isKinematic;
                rigidbody2D.interpolation = rigidBody2DParent.interpolation;
                rigidbody2D.sleepMode = rigidBody2DParent.sleepMode;
                rigidbody2D.collisionDetectionMode = rigidBody2DParent.collisionDetectionMode;
                rigidbody2D.velocity = rigidBody2DParent.velocity;
                rigidbody2D.angularVelocity = rigidBody2DParent.angularVelocity;
            }
            // The collider always exists but gets the polygon only when the parent had a
            // PolygonCollider2D; otherwise it keeps the default shape of a new PolygonCollider2D.
            if (polygonCollider2DParent != null)
                polygonCollider2D.points = polygonPoints;

            meshRenderer.sortingLayerID = propertyParent.sortingLayerID;
            meshRenderer.sortingOrder = propertyParent.sortingOrder;
            meshRenderer.material = materialParent;

            return sliceableMesh;
        }
        #endregion
        #region CreateMesh

        /// <summary>
        /// This method creates a mesh based on <paramref name="polygonPoints"/> in the registered vertex arrangement of <see cref="SliceableMeshProperty"/>.
        /// <para>
        /// この関数は登録された<see cref="SliceableMeshProperty"/>の頂点配置にそって<paramref name="polygonPoints"/>に基づいたメッシュを作成します。
        /// </para>
        /// </summary>
        /// <param name="property">Parent <see cref="SliceableMeshProperty"/>.</param>
        /// <param name="polygonPoints">Vertices of the mesh to be created.</param>
        /// <returns>Created <see cref="Mesh"/>.</returns>
        private static Mesh CreateMesh(SliceableMeshProperty property,
                                       Vector2[] polygonPoints,
                                       bool isConcave,
                                       int[] triangles = null)
        {
            int pointsCount = polygonPoints.Length;
            Vector3[] vertices = new Vector3[pointsCount];
            Color[] colors = new Color[pointsCount];
            Vector2[] uv = new Vector2[pointsCount];

            for (int i = 0; i < pointsCount; i++)
            {
                vertices[i] = polygonPoints[i];
                colors[i] = property.color;
            }

            //uv
            Vector2 size = property.maxCoords - property.minCoords;
            Vector3 meshSize = property.bounds.size;
            // mul turns local coordinates into fractions of the sprite bounds, and pivotVector
            // shifts them so the bounds run from offset 0 to 1. For example, bounds width 2 with a
            // centred pivot sends x = -1 to 0 and x = 1 to 1, which then scale into
            // minCoords..maxCoords.
            Vector2 mul = new Vector2(1 / meshSize.x, 1 / meshSize.y);

            for (int i = 0; i < pointsCount; i++)
            {
                var vertex = polygonPoints[i];
                var offsetX = 0.5f + (vertex.x * mul.x + property.pivotVector.x);
                var offsetY = 0.5f + (vertex.y * mul.y + property.pivotVector.y);
                uv[i] = new Vector2(property.minCoords.x + (size.x * offsetX),
                                    property.minCoords.y + (size.y * offsetY));
            }

            //ポリゴンを生成するためのトライアングル生成
            if (triangles == null)
            {
                //since original code only handle self-intersect polygon but it can mislead to concave polygon
                //shape into that which is actually convex.
                //To correctly triangulate both convex and concave shape, we need extra information from caller
                //that indicates whether the shape is arbitrary(both convex and concave) or convex only.
                if (isConcave==true)
                {
                    // Ear-clipping returns no triangles for fewer than 3 points. If it finds no
                    // ear within 2n tries, it stops and returns only the triangles found so far.
                    triangles = MeshSlicerDef.Triangulate(new List<Vector2>(polygonPoints));
                }
                else
                {
                    //Assume the polygon reaching here is convex, 
                    // then we use more reliable triangulation based on manmade assumption of convexity.
                    int tri_index = 0;
                    triangles = new int[pointsCount * 3];
                    // Four points give (0,2,1) and (0,3,2), wound opposite to the point order.
                    for ( int j = 1; j < pointsCount - 1; ++j)
                    {
                        triangles[tri_index++] = 0;
                        triangles[tri_index++] = j + 1;
                        triangles[tri_index++] = j;
                    }
                }
            }

            var mesh = new Mesh();
            mesh.name = "slicedMesh";

            // Vertices go in before triangles, since Unity rejects triangle indices past the
            // current vertex count; bounds and normals are recalculated once both are set.
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.colors = colors;

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            var bounds = property.bounds;
            // The UVs stored on the mesh map property.bounds onto 0..1 in each axis: bounds min
            // (-1,-1) and size (2,2) send vertex (0, 0.5) to (0.5, 0.75).
            for (int i = 0; i < uv.Length; i++)
            {
                uv[i] = new Vector2((vertices[i].x - bounds.min.x) / bounds.size.x,
                                    (vertices[i].y - bounds.min.y) / bounds.size.y);
            }

            mesh.uv = uv;

            return mesh;
        }
        #endregion
    }
}

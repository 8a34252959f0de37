/*
 * Holds one sliced piece: cached references to its GameObject, Transform, physics, collider,
 * renderer and filter, plus a SliceableMeshProperty copied from its source. Init builds a piece in
 * place from a parent piece and a polygon, taking the parent's render settings and placement and
 * generating vertices, colors, triangles and UVs. CreateOutline needs cachedPolygonCollider2D,
 * which SliceableMeshCreator fills and Init does not.
 */
using UnityEngine;

namespace MeshSlicer
{
    public class SliceableMesh : MonoBehaviour
    {
        /// <summary>
        /// These stay null until SliceableMeshCreator.CreateSliceableMesh fills them all, or Init
        /// fills the object, transform, renderer and filter.
        /// </summary>
        [HideInInspector]
        public GameObject cachedGameObject = null;
        [HideInInspector]
        public Transform cachedTransform = null;
        [HideInInspector]
        public Rigidbody2D cachedRigidBody2D = null;
        [HideInInspector]
        public PolygonCollider2D cachedPolygonCollider2D = null;
        [HideInInspector]
        public MeshRenderer cachedMeshRenderer = null;
        [HideInInspector]
        public MeshFilter cachedMeshFilter = null;

        [HideInInspector]
        public SliceableMeshProperty property = default;



        /// <summary>
        /// Destroy is deferred to the end of the frame and removes the whole GameObject, not just
        /// this component; pieces built by SliceableMeshCreator get no SpriteRenderer, so they are
        /// kept.
        /// </summary>
        private void Awake()
        {
            if (GetComponent<SpriteRenderer>())
            {
                Destroy(gameObject);
            }
        }

        public void CreateOutline()
        {
            // Relies on cachedGameObject and cachedPolygonCollider2D already being set. The
            // collider points become Vector3 with z 0, and the first point again closes the line.
            LineRenderer lineRenderer = cachedGameObject.AddComponent<LineRenderer>();
            lineRenderer.positionCount = cachedPolygonCollider2D.points.Length + 1;
            lineRenderer.SetPositions(System.Array.ConvertAll<Vector2, Vector3>(new System.Collections.Generic.List<Vector2>(cachedPolygonCollider2D.points) { cachedPolygonCollider2D.points[0] }.ToArray(),
                (input) =>
                {
                    return input;
                }
            ));
            lineRenderer.startWidth = 0.2f;
            lineRenderer.endWidth = 0.2f;
        }

        /// <summary>
        /// polygonPointList is in the parent's local space. isConcave true sends it through
        /// ear-clipping in MeshSlicerDef.Triangulate, and false builds a fan from vertex 0. The
        /// parent's cachedTransform and cachedMeshRenderer must already be set.
        /// </summary>
        public void Init(SliceableMesh sliceableMeshParent, System.Collections.Generic.List<Vector2> polygonPointList, bool isConcave)
        {
            cachedGameObject = gameObject; // 新しく作成するのでgameObjectに同じ
            cachedTransform = gameObject.GetComponent<Transform>();
            cachedMeshRenderer = cachedGameObject.AddComponent<MeshRenderer>();
            cachedMeshFilter = cachedGameObject.AddComponent<MeshFilter>();

            // MaterialPropertyBlockのコピー
            var prop = new MaterialPropertyBlock();
            // The material is shared, so per-renderer overrides such as the _MainTex set by
            // SliceableMeshConverter live in the property block and are carried over here.
            sliceableMeshParent.cachedMeshRenderer.GetPropertyBlock(prop);
            cachedMeshRenderer.SetPropertyBlock(prop);

            var transformParent = sliceableMeshParent.cachedTransform;
            var materialParent = sliceableMeshParent.cachedMeshRenderer.sharedMaterial;
            var propertyParent = sliceableMeshParent.property;

            property = new SliceableMeshProperty(propertyParent);

            cachedGameObject.tag = property.tag;
            cachedGameObject.layer = property.layer;
            cachedMeshRenderer.sortingLayerID = property.sortingLayerID;
            cachedMeshRenderer.sortingOrder = property.sortingOrder;
            cachedMeshRenderer.material = materialParent;

            var mesh = new Mesh();
            mesh.name = "slicedMesh";

            // Since cachedMeshFilter generated in runtime; use it directly, no clone made.
            cachedMeshFilter.mesh = mesh;


            int pointsCount = polygonPointList.Count;
            Vector3[] vertices = new Vector3[pointsCount];
            Color[] colors = new Color[pointsCount];
            Vector2[] uv = new Vector2[pointsCount];

            for (int i = 0; i < pointsCount; i++)
            {
                vertices[i] = polygonPointList[i];
                colors[i] = property.color;
            }

            //uv
            Vector2 size = property.maxCoords - property.minCoords;
            Vector3 meshSize = property.bounds.size;
            // With bounds width 2 and a centred pivot (pivotVector x 0), mul.x is 0.5, so x = -1
            // gives offsetX 0 and x = 1 gives 1, which then scale into the minCoords..maxCoords
            // rectangle.
            Vector2 mul = new Vector2(1f / meshSize.x, 1f / meshSize.y);

            for (int i = 0; i < pointsCount; i++)
            {
                var vertex = polygonPointList[i];
                var offsetX = 0.5f + (vertex.x * mul.x + property.pivotVector.x);
                var offsetY = 0.5f + (vertex.y * mul.y + property.pivotVector.y);
                uv[i] = new Vector2(property.minCoords.x + size.x * offsetX,
                                    property.minCoords.y + size.y * offsetY);
            }

            //ポリゴンを生成するためのトライアングル生成
            int[] triangles;

            //since original code only handle self-intersect polygon but it can mislead to concave polygon
            //shape into that which is actually convex.
            //To correctly triangulate both convex and concave shape, we need extra information from caller
            //that indicates whether the shape is arbitrary(both convex and concave) or convex only.
            if (isConcave == true)
            {
                triangles = MeshSlicerDef.Triangulate(polygonPointList);
            }
            else
            {
                //Assume the polygon reaching here is convex, 
                // then we use more reliable triangulation based on manmade assumption of convexity.
                int tri_index = 0;
                triangles = new int[pointsCount * 3];
                // Five points give (0,2,1), (0,3,2), (0,4,3): pointsCount - 2 triangles, wound
                // opposite to the point order.
                for (int j = 1; j < pointsCount - 1; ++j)
                {
                    triangles[tri_index++] = 0;
                    triangles[tri_index++] = j + 1;
                    triangles[tri_index++] = j;
                }
            }

            mesh.Clear();
            mesh.name = "slicedMesh";

            // Vertices go in before triangles, since Unity rejects triangle indices past the
            // current vertex count.
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.colors = colors;

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            var bounds = property.bounds;
            for (int i = 0; i < uv.Length; i++)
            {
                // The UVs stored on the mesh map property.bounds onto 0..1: bounds min (-1,-1) and
                // size (2,2) send vertex (0, 0.5) to (0.5, 0.75).
                uv[i] = new Vector2((vertices[i].x - bounds.min.x) / bounds.size.x,
                                    (vertices[i].y - bounds.min.y) / bounds.size.y);
            }

            mesh.uv = uv;

            //メッシュの最終的な調整
            cachedTransform.parent = transformParent.parent;    //parentは親のparentを結び付ける
            // Sharing the source's parent, the piece takes its world position and rotation and its
            // local scale, so it sits exactly where the source sits.
            cachedTransform.position = transformParent.position;
            cachedTransform.rotation = transformParent.rotation;
            cachedTransform.localScale = transformParent.localScale;
        }
    }
}

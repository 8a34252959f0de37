/*
 * Draws a filled polygon as a UI graphic, in one flat color or with a vertical gradient material.
 * The setters store the vertices and mark the graphic dirty. On rebuild, OnPopulateMesh
 * triangulates the polygon with MeshSlicerDef and maps each vertex to a UV inside the polygon's
 * bounding box. It then converts each world point to a canvas point through the screen manager,
 * scales it by size, and emits one triangle per index triple.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Wellano;
using MeshSlicer;

namespace Kitte
{
    public class UIShape : MaskableGraphic
    {
        /// <summary>
        /// Scale applied to every canvas point after conversion; with the default 0.25, a point
        /// converted to (400, 200) is drawn at (100, 50).
        /// </summary>
        public float size = 0.25f;

        protected Vector2[] vertices;

        public void SetColorShape(Vector2[] vertices, Color color)
        {
            this.vertices = vertices;
            this.color = color;

            SetVerticesDirty();
            SetMaterialDirty();
        }

        public void SetGradientShape(Vector2[] vertices, Color colorTop, Color colorBottom)
        {
            // Each call creates a new Material from this shader, stores the two gradient colors on
            // it and assigns it to this graphic.
            var shader = Shader.Find("Mies/Gradient/UILinearGradientVertical");
            var material = new Material(shader);
            material.SetColor("_TopColor", colorTop);
            material.SetColor("_BottomColor", colorBottom);
            this.material = material;

            this.vertices = vertices;
            this.color = Color.white;

            SetVerticesDirty();
            SetMaterialDirty();
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();

            // Null or empty vertices leave the mesh empty, since it was cleared just above.
            if (vertices == null || vertices.Length == 0)
            {
                return;
            }

            var a = new Vector2(0f, 0f);
            var b = new Vector2(0f, 1f);
            var c = new Vector2(1f, 1f);
            var d = new Vector2(1f, 0f);

            Vector2 zero, one, two, three;
            float maxX = float.MinValue;
            float minX = float.MaxValue;
            float maxY = float.MinValue;
            float minY = float.MaxValue;

            // Bounding box of the polygon.
            for (int i = 0; i < vertices.Length; i++)
            {
                var vertex = vertices[i];
                maxX = Mathf.Max(maxX, vertex.x);
                minX = Mathf.Min(minX, vertex.x);
                maxY = Mathf.Max(maxY, vertex.y);
                minY = Mathf.Min(minY, vertex.y);
            }

            // Bounds takes Vector3 corners, so the 2D extremes are stored with z = 0.
            var bounds = new Bounds
            {
                max = new Vector2(maxX, maxY),
                min = new Vector2(minX, minY)
            };

            var indices = MeshSlicerDef.Triangulate(new List<Vector2>(vertices));
            var uvVertices = new Vector2[vertices.Length];

            for(int i = 0;i < uvVertices.Length; i++)
            {
                // UVs run 0–1 across the bounding box: with x ranging from 2 to 6, a vertex at x =
                // 4 gets u = 0.5.
                uvVertices[i] = new Vector2((vertices[i].x - bounds.min.x) / bounds.size.x, (vertices[i].y - bounds.min.y) / bounds.size.y);
            }

            for (int i = 0; i < indices.Length; i+=3)
            {
                // Each triangle is sent through the quad API with its first vertex repeated.
                // AddUIVertexQuad builds triangles 0-1-2 and 2-3-0, so the first is degenerate and
                // the second is the real triangle.
                a = uvVertices[indices[i]];
                b = uvVertices[indices[i]];
                c = uvVertices[indices[i + 1]];
                d = uvVertices[indices[i + 2]];

                var screenManager = Core.Get<IOrchestra>().Get<UManageScreen>();
                var screenCamera = screenManager.GetScreenCamera();

                // Positions come from the original world-space vertices, not the UVs, and are
                // converted through the current screen camera.
                zero = screenManager.WorldToCanvasPoint(screenCamera, vertices[indices[i]]) * this.size;
                one = screenManager.WorldToCanvasPoint(screenCamera, vertices[indices[i]]) * this.size;
                two = screenManager.WorldToCanvasPoint(screenCamera, vertices[indices[i + 1]]) * this.size;
                three = screenManager.WorldToCanvasPoint(screenCamera, vertices[indices[i + 2]]) * this.size;

                vh.AddUIVertexQuad(SetVbo(new[] { zero, one, two, three }, new[] { a, b, c, d }));
            }
        }

        protected UIVertex[] SetVbo(Vector2[] vertices, Vector2[] uvs)
        {
            // Fills as many slots as vertices are given; every vertex takes the graphic's current
            // color.
            var vbo = new UIVertex[4];

            for (int i = 0; i < vertices.Length; i++)
            {
                var vert = UIVertex.simpleVert;
                vert.color = color;
                vert.position = vertices[i];
                vert.uv0 = uvs[i];

                vbo[i] = vert;
            }

            return vbo;
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// Polygon helpers on 2D points: winding, signed and absolute area, convexity and ear-clipping
    /// triangulation.
    /// </summary>
    public static class MeshSlicerDef
    {
        /// <summary>
        /// If the area is less than this value, the mesh will not be generated.
        /// </summary>
        public const float MINIMUM_AREA_THRESHOLD_TO_CREATE_POLYGON = 0.005f;



        /// <summary>
        /// Z component of the 3D cross product. It is positive when B turns counterclockwise from
        /// A, e.g. (1,0) and (0,1) give 1.
        /// </summary>
        private static float Cross2D(Vector2 vectorA, Vector2 vectorB)
        {
            return vectorA.x * vectorB.y - vectorA.y * vectorB.x;
        }

        /// <summary>
        /// Determine which side of the polyline the specified point is on. The calculation is from the cross product of the vectors.
        /// </summary>
        /// <param name="line">A line to determine the side of</param>
        /// <param name="point">Point to determine which side</param>
        /// <returns>Positive if on the Vector0 side, negative for Vector1 side, 0 for on the polyline</returns>
        public static float DetermineSide(Line line, Vector2 point)
        {
            return DetermineSide(line.position0, line.position1, point);
        }

        /// <summary>
        /// Determine which side of the polyline the specified point is on. The calculation is from the cross product of the vectors.
        /// </summary>
        /// <param name="start">Start of polyline</param>
        /// <param name="end">End of polyline</param>
        /// <param name="point">Point to determine which side</param>
        /// <returns>Result of cross product</returns>
        public static float DetermineSide(Vector2 start, Vector2 end, Vector2 point)
        {
            // This is the negated cross product of (end - start) and (point - start). Start (0,0),
            // end (1,0) and point (0,1), which is left of the line, give -1.
            return point.x * (end.y - start.y) + start.x * (point.y - end.y) + end.x * (start.y - point.y);
        }

        /// <summary>
        /// Every corner's turn is compared with the turn at vertex 0, and any opposite sign means
        /// not convex. At least two vertices are needed. Collinear corners give zero and never fail
        /// the test; when vertex 0 is one of them, the first non-zero turn is the reference.
        /// </summary>
        public static bool IsConvex(List<Vector2> vertices)
        {
            int verticesCount = vertices.Count;
            Vector3 prev = vertices[0] - vertices[verticesCount - 1];
            Vector3 curr = vertices[1] - vertices[0];
            float cross_prev = Cross2D(prev, curr);

            for (int i = 1; i < verticesCount; ++i)
            {
                // Holds the incoming edge before curr moves on to the outgoing edge.
                Vector3 incoming = curr;
                // The modulo wraps the last corner's outgoing edge back to vertex 0.
                curr = vertices[(i + 1) % verticesCount] - vertices[i];
                float cross_curr = Cross2D(incoming, curr);
                
                // Check cross_prev and cross_curr are neither zero and different in sign
                if (cross_prev * cross_curr < 0)
                {
                    return false;
                }

                if (cross_prev == 0)
                {
                    cross_prev = cross_curr;
                }
            }

            return true;
        }

        /// <summary>
        /// Determine whether a polygon can be created or not from value that passed as arguments.
        /// </summary>
        /// <param name="vertices">Vertices of polygon to generate</param>
        /// <param name="area">The area of the polygon before it is generated</param>
        /// <param name="isConvex">Whether a polygon is convex or not</param>
        /// <returns>The result can generate polygon or not</returns>
        public static bool CanPolygonCreate(List<Vector2> vertices, float area, bool isConvex)
        {
            // The count check comes first so IsConvex never indexes a list shorter than three.
            if (vertices.Count < 3)
            {
                return false;
            }

            // The area is compared as given, so a negative signed area always fails. Callers
            // should pass an absolute area such as GetArea's.
            if (area < MINIMUM_AREA_THRESHOLD_TO_CREATE_POLYGON)
            {
                return false;
            }

            // isConvex asks for the convexity test; when false, concave shapes pass.
            if (isConvex && !IsConvex(vertices))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Signed shoelace area, positive for counterclockwise order. The square
        /// (0,0),(1,0),(1,1),(0,1) gives 1. p starts at the last point so the closing edge is
        /// counted. An empty array gives 0.
        /// </summary>
        public static float Area(Vector2[] points)
        {
            int pointCount = points.Length;
            float resultArea = 0.0f;
            int p = pointCount - 1;
            for(int q = 0; q < pointCount;)
            {
                Vector2 pval = points[p];
                Vector2 qval = points[q];
                resultArea += pval.x * qval.y - qval.x * pval.y;
                p = q++;
            }

            return resultArea * 0.5f;
        }

        /// <summary>
        /// Same formula as the array overload, over a list. The ref parameter is only read.
        /// </summary>
        public static float Area(ref List<Vector2> points)
        {
            int pointCount = points.Count;
            float resultArea = 0.0f;
            int p = pointCount - 1;
            for (int q = 0; q < pointCount;)
            {
                Vector2 pval = points[p];
                Vector2 qval = points[q];
                resultArea += pval.x * qval.y - qval.x * pval.y;
                p = q++;
            }

            return resultArea * 0.5f;
        }

        /// <summary>
        /// Absolute shoelace area, so winding does not matter. The triangle (0,0),(1,0),(0,1) gives
        /// 0.5. It reads index 1, so at least two vertices are needed.
        /// </summary>
        public static float GetArea(ref List<Vector2> vertices)
        {
            int vertexCount = vertices.Count;
            float area = vertices[0].y * (vertices[vertexCount - 1].x - vertices[1].x);
            for (int i = 1; i < vertexCount; ++i)
            {
                area += vertices[i].y * (vertices[i - 1].x - vertices[(i + 1) % vertexCount].x);
            }

            return Mathf.Abs(area * 0.5f);
        }

        /// <summary>
        /// Ear-clipping triangulation returning indices into points. Fewer than three points gives
        /// an empty array.
        /// </summary>
        public static int[] Triangulate(List<Vector2> points)
        {
            List<int> indices = new List<int>();

            int pointsCount = points.Count;
            if (pointsCount < 3)
            {
                return indices.ToArray();
            }

            int[] sequentialIndices = new int[pointsCount];
            // Walks the points in counterclockwise order so Snip's turn test holds. A zero or
            // negative area uses reversed order.
            if (Area(ref points) > 0)
            {
                for (int v = 0; v < pointsCount; v++)
                {
                    sequentialIndices[v] = v;
                }
            }
            else
            {
                for (int v = 0; v < pointsCount; v++)
                {
                    sequentialIndices[v] = (pointsCount - 1) - v;
                }
            }

            int n = pointsCount;
            // Limits passes without finding an ear, e.g. for degenerate or self-intersecting
            // input. When it runs out, the triangles found so far are returned.
            int count = 2 * n;
            for (int v = n - 1; n > 2;)
            {
                if ((count--) <= 0)
                {
                    return indices.ToArray();
                }

                // u, v and w are three consecutive slots in the remaining ring, wrapping to 0.
                int u = v;
                if (n <= u)
                {
                    u = 0;
                }

                v = u + 1;
                if (n <= v)
                {
                    v = 0;
                }

                int w = v + 1;
                if (n <= w)
                {
                    w = 0;
                }

                if (Snip(ref points, u, v, w, n, sequentialIndices))
                {
                    int a, b, c, t, k;
                    a = sequentialIndices[u];
                    b = sequentialIndices[v];
                    c = sequentialIndices[w];
                    indices.Add(a);
                    indices.Add(b);
                    indices.Add(c);
                    // Removes v by shifting later slots left, then shrinks the ring.
                    for (t = v, k = v + 1; k < n; t++, k++)
                    {
                        sequentialIndices[t] = sequentialIndices[k];
                    }
                    --n;
                    count = 2 * n;
                }
            }

            // Reversing the list turns each emitted triangle a,b,c into c,b,a, giving clockwise
            // triangles for the counterclockwise walk.
            indices.Reverse();

            return indices.ToArray();
        }

        /// <summary>
        /// A corner is an ear if it turns counterclockwise and no other remaining point lies inside
        /// or on its triangle.
        /// </summary>
        private static bool Snip(ref List<Vector2> points, int u, int v, int w, int n, int[] V)
        {
            int p;
            Vector2 A = points[V[u]];
            Vector2 B = points[V[v]];
            Vector2 C = points[V[w]];

            // Mathf.Epsilon is the smallest positive float, so in effect only zero or clockwise
            // turns are rejected.
            if (Mathf.Epsilon > ((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x)))
            {
                return false;
            }

            for (p = 0; p < n; p++)
            {
                if ((p == u) || (p == v) || (p == w))
                {
                    continue;
                }

                Vector2 P = points[V[p]];
                if (InsideTriangle(A, B, C, P))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
        {
            float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
            float cCROSSap, bCROSScp, aCROSSbp;

            ax = C.x - B.x;
            ay = C.y - B.y;
            bx = A.x - C.x;
            by = A.y - C.y;
            cx = B.x - A.x;
            cy = B.y - A.y;
            apx = P.x - A.x;
            apy = P.y - A.y;
            bpx = P.x - B.x;
            bpy = P.y - B.y;
            cpx = P.x - C.x;
            cpy = P.y - C.y;

            aCROSSbp = ax * bpy - ay * bpx;
            cCROSSap = cx * apy - cy * apx;
            bCROSScp = bx * cpy - by * cpx;

            // All three edge tests must be non-negative, so points on an edge count as inside and
            // block the ear.
            return (aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f);
        }
    }
}

using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// Sums unsigned triangle areas, so the mesh's winding order does not change the result.
    /// </summary>
    public static class AreaCalculator
    {
        /// <summary>
        /// Calculate the area of a mesh.
        /// </summary>
        /// <param name="mesh">Mesh to calculate area</param>
        /// <returns>Mesh area</returns>
        public static float CalcArea(Mesh mesh)
        {
            // Each run of three indices is one triangle; the loop reads i+1 and i+2, so the index
            // count must be a multiple of three.
            int[] indices = mesh.triangles;
            Vector3[] vertices = mesh.vertices;
            int index01, index02, index03;
            Vector3[] triangleVertices = new Vector3[3];
            float totalArea = 0.0f;
            for (int i = 0; i < indices.Length; i += 3)
            {
                index01 = indices[i];
                index02 = indices[i + 1];
                index03 = indices[i + 2];
                triangleVertices[0] = vertices[index01];
                triangleVertices[1] = vertices[index02];
                triangleVertices[2] = vertices[index03];
                // The same scratch array is reused for every triangle, so nothing is allocated per
                // triangle except the edge-length array.
                totalArea += CalcArea(CalcEdgeLengths(triangleVertices));
            }

            return totalArea;
        }

        /// <summary>
        /// Calculate the area of a triangle.
        /// </summary>
        /// <param name="edgeLengths">Edge lengths of triangle to calculate area</param>
        /// <returns>Triangle area</returns>
        public static float CalcArea(float[] edgeLengths)
        {
            // Heron's formula. Edges 3, 4, 5 give a half perimeter of 6 and sqrt(3*2*1*6) = 6.
            float halfPerimeter = (edgeLengths[0] + edgeLengths[1] + edgeLengths[2]) / 2.0f;
            return Mathf.Sqrt((halfPerimeter - edgeLengths[0])
                * (halfPerimeter - edgeLengths[1]) * (halfPerimeter - edgeLengths[2])
                * halfPerimeter);
        }

        /// <summary>
        /// Calculate the edge lengths of a triangle that passed as vertices.
        /// </summary>
        /// <param name="vertices">Vertices of triangle to calculate edge lengths</param>
        /// <returns>Edge lengths of triangle</returns>
        private static float[] CalcEdgeLengths(Vector3[] vertices)
        {
            // These are 3D distances, so any z difference between vertices adds to the area.
            return new float[]
            {
                Vector3.Distance(vertices[0], vertices[1]),
                Vector3.Distance(vertices[1], vertices[2]),
                Vector3.Distance(vertices[2], vertices[0])
            };
        }
    }
}

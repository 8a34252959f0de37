using System.Collections.Generic;
using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// Outline of one polygon. isConvex asks CanPolygonCreate to test convexity; the concave
    /// slicer leaves it false.
    /// </summary>
    public class Polygon
    {
        public List<Vector2> points;
        public bool isConvex;

        public Polygon()
        {
            points = new List<Vector2>();
        }

        public Polygon(List<Vector2> points, bool isConvex)
        {
            this.points = points;
            this.isConvex = isConvex;
        }
    }
}

using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// A line through two points, in the local space of the polygon it cuts.
    /// </summary>
    public struct Line
    {
        public Vector2 position0;
        public Vector2 position1;

        public Line(Vector2 position0, Vector2 position1)
        {
            this.position0 = position0;
            this.position1 = position1;
        }
    }
}

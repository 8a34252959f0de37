using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// One node of the doubly linked outline that ConcaveSpriteSlicer splits and walks.
    /// </summary>
    public class LinkedPolygonPoint
    {
        public Vector2 position;
        public LineSide sliceSide;
        public LinkedPolygonPoint next;
        public LinkedPolygonPoint prev;
        /// <summary>
        /// Distance along the cut line from the first crossing; only crossings get it.
        /// </summary>
        public float distanceOnBranchLine;
        public bool visited;

        public LinkedPolygonPoint(Vector2 position, LineSide sliceSide)
        {
            this.position = position;
            this.sliceSide = sliceSide;
        }
    }
}

using System;
using MeshSlicer;
using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// One polygon of a stage, in the space of the game field's mesh origin.
    /// </summary>
    [Serializable]
    public class Shape
    {
        public Vector2[] points;
        public SliceType sliceType;
    }
}

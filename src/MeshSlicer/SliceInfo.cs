using System.Collections.Generic;
using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// Result of cutting one object: where the stroke entered and left it, and the pieces made.
    /// SlicedObject is null when the original was destroyed.
    /// </summary>
    public class SliceInfo
    {
        public GameObject SlicedObject;
        public Vector2 SliceEnterWorldPosition;
        public Vector2 SliceExitWorldPosition;
        public List<GameObject> ChildObjects = new List<GameObject>();
    }
}

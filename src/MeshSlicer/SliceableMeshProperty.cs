/*
 * Holds the values one sliced mesh piece carries: tag, layer, sorting layer and order, parent
 * instance id, cut count since that parent, slice type, color, bounds, pivot and a min/max
 * coordinate range. Being serializable, Unity can save it and show it in the Inspector.
 */
using UnityEngine;
namespace MeshSlicer
{
    [System.Serializable]
    public class SliceableMeshProperty
    {
        public string tag;
        public int layer;
        public int sortingLayerID;
        public int sortingOrder;
        public int parentInstanceID;
        public int numCutsSinceParent;
        public SliceType sliceType;
        public Color32 color;
        public Bounds bounds;
        public Vector2 pivotVector;
        public Vector2 minCoords;
        public Vector2 maxCoords;

        public SliceableMeshProperty()
        {

        }

        /// <summary>
        /// Copies each field in turn, so edits to the copy leave the source alone. A null argument
        /// throws a NullReferenceException on the first read.
        /// </summary>
        public SliceableMeshProperty(SliceableMeshProperty property)
        {
            tag = property.tag;
            layer = property.layer;
            sortingLayerID = property.sortingLayerID;
            sortingOrder = property.sortingOrder;
            parentInstanceID = property.parentInstanceID;
            numCutsSinceParent = property.numCutsSinceParent;
            sliceType = property.sliceType;
            color = property.color;
            bounds = property.bounds;
            pivotVector = property.pivotVector;
            minCoords = property.minCoords;
            maxCoords = property.maxCoords;
        }

    }
}

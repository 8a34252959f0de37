/*
 * Converts a mesh's or sprite's local bounds into a world-space axis-aligned box. Each overload
 * builds a position-rotation-scale matrix from the object's transform, maps all eight local
 * corners through it and grows a box around the results, so rotation widens the box as needed. The
 * two overloads differ only in where the local bounds come from.
 */
using UnityEngine;

namespace Wellano
{
    public static class BoundsHelper
    {
        /// <summary>
        /// The meshFilter must have a sharedMesh. Example: a local box centered at the origin with
        /// size (2,2,2), rotated 45° about Y at position (10,0,0) with unit scale, has corners
        /// reaching x and z of about ±1.414. The world box is then centered at (10,0,0) with size
        /// about (2.83, 2, 2.83).
        /// </summary>
        public static Bounds ComputeOverallBounds(MeshFilter meshFilter)
        {
            var t = meshFilter.transform;
            var bounds = meshFilter.sharedMesh.bounds;

            var localToWorldMatrix = Matrix4x4.TRS(t.position, t.rotation, t.lossyScale);

            var corners = new Vector3[] {
                bounds.max,
                bounds.max - new Vector3(0, 0, bounds.size.z),
                bounds.max - new Vector3(0, bounds.size.y, 0),
                bounds.max - new Vector3(bounds.size.x, 0, 0),
                bounds.min,
                bounds.min + new Vector3(0, 0, bounds.size.z),
                bounds.min + new Vector3(0, bounds.size.y, 0),
                bounds.min + new Vector3(bounds.size.x, 0, 0),
            };

            // The corners must be built before bounds is replaced here. The box starts as a
            // zero-size point at the transformed center, which lies inside the transformed
            // corners, so only the corners set the final size.
            bounds = new Bounds(localToWorldMatrix.MultiplyPoint3x4(bounds.center), Vector3.zero);

            for (var i = 0; i < corners.Length; ++i)
            {
                corners[i] = localToWorldMatrix.MultiplyPoint3x4(corners[i]);
                bounds.Encapsulate(corners[i]);
            }

            return bounds;
        }

        public static Bounds ComputeOverallBounds(SpriteRenderer spriteRenderer)
        {
            var t = spriteRenderer.transform;
            // The sprite's own bounds are local, as the mesh's are; the renderer's are already in
            // world space.
            var bounds = spriteRenderer.sprite.bounds;

            var localToWorldMatrix = Matrix4x4.TRS(t.position, t.rotation, t.lossyScale);

            var corners = new Vector3[] {
                bounds.max,
                bounds.max - new Vector3(0, 0, bounds.size.z),
                bounds.max - new Vector3(0, bounds.size.y, 0),
                bounds.max - new Vector3(bounds.size.x, 0, 0),
                bounds.min,
                bounds.min + new Vector3(0, 0, bounds.size.z),
                bounds.min + new Vector3(0, bounds.size.y, 0),
                bounds.min + new Vector3(bounds.size.x, 0, 0),
            };

            bounds = new Bounds(localToWorldMatrix.MultiplyPoint3x4(bounds.center), Vector3.zero);

            for (var i = 0; i < corners.Length; ++i)
            {
                corners[i] = localToWorldMatrix.MultiplyPoint3x4(corners[i]);
                bounds.Encapsulate(corners[i]);
            }

            return bounds;
        }
    }
}

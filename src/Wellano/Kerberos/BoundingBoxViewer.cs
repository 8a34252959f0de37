using UnityEngine;

namespace Wellano.Kerberos
{
    // Add this to the object to display
    [ExecuteInEditMode]
    public class BoundingBoxViewer : MonoBehaviour
    {
        private void OnDrawGizmos()
        {
            //MeshFilter
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            // A MeshFilter can exist without an assigned mesh, so both checks are needed.
            if (meshFilter != null && meshFilter.sharedMesh != null)
            {
                // Update Mesh bounds
                meshFilter.sharedMesh.RecalculateBounds();

                ViewAABB(meshFilter.sharedMesh.bounds);
            }

            //Sprite
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            // An object with both components gets two boxes drawn. As with the mesh, a renderer
            // can exist without a sprite.
            if (spriteRenderer != null && spriteRenderer.sprite != null)
            {
                // bounds for SpriteRenderer, local like the mesh's
                ViewAABB(spriteRenderer.sprite.bounds);
            }


        }

        /// <summary>
        /// Half alpha keeps the object visible through the box.
        /// </summary>
        Color color = new Color(1, 0, 1, 0.5F);

        // Bounding box display
        private void ViewAABB(Bounds bounds)
        {
            // Matrix with reference to Transform
            Matrix4x4 matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);

            // Convert Bounds to Vector Array
            // 0-3 max corner and its neighbours
            // 4-7 min corner and its neighbours
            Vector3[] verts = new Vector3[8];
            // Together these eight entries cover every corner of the box exactly once.
            verts[0] = bounds.max;
            verts[1] = bounds.max - new Vector3(0, 0, bounds.size.z);
            verts[2] = bounds.max - new Vector3(0, bounds.size.y, 0);
            verts[3] = bounds.max - new Vector3(bounds.size.x, 0, 0);
            verts[4] = bounds.min;
            verts[5] = bounds.min + new Vector3(0, 0, bounds.size.z);
            verts[6] = bounds.min + new Vector3(0, bounds.size.y, 0);
            verts[7] = bounds.min + new Vector3(bounds.size.x, 0, 0);

            // Sphere display of each point
            for (int i = 0; i < verts.Length; i++)
            {
                Gizmos.color = Color.blue;
                // The radius is always 1 world unit, whatever the object's scale.
                Gizmos.DrawSphere(matrix.MultiplyPoint3x4(verts[i]), 1f);
            }

            // Generate Bounds in the refrence coordinate system
            bounds = new Bounds(matrix.MultiplyPoint3x4(bounds.center), Vector3.zero);
            // Starting from the transformed center with zero size and encapsulating all eight
            // transformed corners gives the smallest world-axis box around the rotated bounds. A
            // unit cube turned 45° about y grows to about 1.41 wide in x and z.
            for (int i = 0; i < verts.Length; i++)
            {
                verts[i] = matrix.MultiplyPoint3x4(verts[i]);
                bounds.Encapsulate(verts[i]);
            }

            // Axis-aligned box
            Gizmos.color = color;
            Gizmos.DrawCube(bounds.center, bounds.size);
        }
    }
}

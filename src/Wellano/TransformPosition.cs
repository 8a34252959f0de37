using UnityEngine;

namespace Wellano
{
    public static class TransformPosition
    {
        /// <summary>
        /// Moves the transform along world z by z; x and y stay.
        /// </summary>
        public static void AddPositionZ(Transform transform, float z)
        {
            var position = transform.position;
            position.z += z;
            transform.position = position;
        }
    }
}

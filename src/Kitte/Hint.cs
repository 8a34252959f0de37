using System;
using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// One hint line, from point0 to point1, in the same space as the stage's shapes.
    /// </summary>
    [Serializable]
    public class Hint
    {
        public Vector2 point0;
        public Vector2 point1;
    }
}

/*
 * Whether a mesh can be cut, and which side of a line a point lies on.
 */
using UnityEngine;

namespace MeshSlicer
{
    public enum SliceType
    {
        Divisible,      // 切れる
        Indivisible,    // 切れない
        
        Max
    };
    
    public enum LineSide
    {
        Left,
        Right,
        On,
    }
}

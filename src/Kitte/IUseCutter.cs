using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// The content a Cutter works for: the camera that turns touches into world points, and the
    /// cut itself, given in world space.
    /// </summary>
    public interface IUseCutter
    {
        Camera GetCamera();

        void OnCut(Vector2 positionA, Vector2 positionB);
    }
}

using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// Asset listing every stage in play order; the index in stages is the stage index.
    /// </summary>
    [CreateAssetMenu(fileName = "KitteStagePack", menuName = "Kitte/Stage/KitteStagePack")]
    public class KitteStagePack : ScriptableObject
    {
        public KitteStage[] stages;
    }
}

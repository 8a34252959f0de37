using Wellano;
using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// Domain of the boot piece.
    /// </summary>
    public class BootDomain : PieceDomain<Boot>
    {
        /// <summary>
        /// Every stage after the first with no score yet gets Score_i = Lock (-1): StageItem shows
        /// it locked, and OpenNextStage opens only a locked stage. Saved scores stay as they are.
        /// </summary>
        public void LockStages(int stageCount)
        {
            for (int i = 1; i < stageCount; i++)
            {
                var key = "Score_" + i;
                if (!PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.SetInt(key, (int)Score.Lock);
                }
            }
            PlayerPrefs.Save();
        }
    }
}

using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// animatorController animates the icon on the skin screen and in dialogs;
    /// animatorControllerInGame animates the two cut-line ends in play.
    /// </summary>
    [CreateAssetMenu(fileName = "CutIconSkin", menuName = "Kitte/Skin/CutIconSkin")]
    public class CutIconSkin : Skin
    {
        public RuntimeAnimatorController animatorController;
        public RuntimeAnimatorController animatorControllerInGame;
    }
}

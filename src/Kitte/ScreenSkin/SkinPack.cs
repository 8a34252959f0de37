/*
 * A ScriptableObject asset, created from the editor menu, that groups the unlock-dialog prefab
 * with the cut-icon and wallpaper skin lists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Kitte.ScreenSkin
{

    [CreateAssetMenu(fileName = "SkinPack", menuName = "Kitte/Skin/SkinPack")]
    public class SkinPack : ScriptableObject
    {

        public GameObject prefabDialogSkinUnlocked;

        public CutIconSkin[] cutIconSkins;

        public WallPaperSkin[] wallPaperSkins;

    }
}

/*
 * A Skin asset, made from the editor menu, that holds one wallpaper sprite.
 */
using UnityEngine;

namespace Kitte
{
    [CreateAssetMenu(fileName = "WallPaperSkin", menuName = "Kitte/Skin/WallPaperSkin")]
    public class WallPaperSkin : Skin
    {
        public Sprite sprite;
    }
}

/*
 * Settings asset loaded from Resources at boot. It holds the splash sprite shown until the first
 * composition is ready, a reference resolution for each orientation, and the default view-area
 * offsets.
 */
using UnityEngine;

namespace Wellano
{
    [CreateAssetMenu(fileName = CoreDef.FILE_NAME_ORCHESTRA_SETTINGS, menuName = CoreDef.MENU_NAME_ORCHESTRA_SETTINGS)]
    public class OrchestraSettings : ScriptableObject
    {
        [Header("Conductor")]
        public Sprite spriteSplash;

        [Header("Reference Resolution")]
        public Vector2Int referenceResolutionPortrait;
        public Vector2Int referenceResolutionLandscape;

        [Header("Screen Offsets")]
        public ScreenOffsets screenTypeOffsetsDefault;
    }
}

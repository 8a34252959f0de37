/*
 * Asset that names a group of scenes; UConductor loads them additively as one composition and
 * unloads them together.
 */
using UnityEngine;

namespace Wellano
{
    [CreateAssetMenu(fileName = CoreDef.FILE_NAME_COMPOSITION, menuName = CoreDef.MENU_NAME_COMPOSITION)]
    public class Composition : ScriptableObject
    {
        public string[] scenePaths;
    }
}

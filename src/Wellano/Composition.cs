using UnityEngine;

namespace Wellano
{
    [CreateAssetMenu(fileName = "Composition", menuName = "Wellano Framework/Compositions/Composition")]
    public class Composition : ScriptableObject
    {
        /// <summary>
        /// Scene paths load in array order, and each scene's first root object must carry an
        /// IPieceBehaviour.
        /// </summary>
        public string[] scenePaths;
    }
}

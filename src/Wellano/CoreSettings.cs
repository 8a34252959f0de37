using UnityEngine;

namespace Wellano
{
    /// <summary>
    /// Application Settings
    /// </summary>
    [CreateAssetMenu(fileName = "CoreSettings", menuName = "Wellano Framework/Settings/CoreSettings")]
    public class CoreSettings : ScriptableObject
    {
        /// <summary>
        /// Prefabs listed here are the objects to create at startup.
        /// </summary>
        [Header("Startups")]
        [ElementName(false, "Prefab")]
        public GameObject[] prefabStartups;
    }
}

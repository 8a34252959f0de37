/*
 * A ScriptableObject asset, created from the editor's asset menu, that holds the prefabs listed
 * under Startups.
 */
using UnityEngine;

namespace Wellano
{
    /// <summary>
    /// Application Settings
    /// </summary>
    [CreateAssetMenu(fileName = CoreDef.FILE_NAME_WELLANO_SETTINGS, menuName = CoreDef.MENU_NAME_WELLANO_SETTINGS)]
    public class CoreSettings : ScriptableObject
    {
        [Header("Startups")]
        [ElementName(false, "Prefab")]
        public GameObject[] prefabStartups;
    }
}

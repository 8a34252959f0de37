/*
 * Asset, creatable from the editor's Create menu, that stores one API key string; its file and
 * menu names come from TenJinDef.
 */
using UnityEngine;
namespace Wellano.TenJin
{
    [CreateAssetMenu(fileName = TenJinDef.FILE_NAME_TENJIN_SETTINGS, menuName = TenJinDef.MENU_NAME_TENJIN_SETTINGS)]
    public class TenJinSettings : ScriptableObject
    {
        public string apiKey;
    }
}

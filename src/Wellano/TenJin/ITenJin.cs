/*
 * Names the TenJin settings asset and builds its Resources path and menu name from shared roots.
 * The interface sends a named event, with or without an integer value.
 */
using Wellano;
using Wellano.TenJin;
using UnityEngine;

namespace Wellano.TenJin
{
    public static class TenJinDef
    {
        public const string FILE_NAME_TENJIN_SETTINGS   = "TenJinSettings";
        public const string PATH_RESOURCES_TENJIN_SETTINGS = CoreDef.PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_TENJIN_SETTINGS;
        public const string MENU_NAME_TENJIN_SETTINGS = CoreDef.MENU_NAME_SETTINGS_ROOT + FILE_NAME_TENJIN_SETTINGS;
    }

    public interface ITenJin : ISemiSingletonPass
    {
        void SendEvent(string eventName);

        void SendEvent(string eventName, int value);
    }
}

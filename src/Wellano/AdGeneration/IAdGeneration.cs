/*
 * Names the AdGeneration settings asset and derives its Resources path and editor menu name by
 * appending that name to shared roots. The interface shows an ad at top, center or bottom and
 * hides it.
 */
using Wellano;
using Wellano.AdGeneration;
using UnityEngine;

namespace Wellano.AdGeneration
{
    public static class AdGenerationDef
    {
        public const string FILE_NAME_ADGENERATION_SETTINGS   = "AdGenerationSettings";
        public const string PATH_RESOURCES_ADGENERATION_SETTINGS = CoreDef.PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_ADGENERATION_SETTINGS;
        public const string MENU_NAME_ADGENERATION_SETTINGS = CoreDef.MENU_NAME_SETTINGS_ROOT + FILE_NAME_ADGENERATION_SETTINGS;
    }

    public interface IAdGeneration : ISemiSingletonPass
    {
        void ShowTop();

        void ShowCenter();

        void ShowBottom();

        void Hide();
    }
}

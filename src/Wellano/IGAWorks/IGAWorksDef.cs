/*
 * Names the IGAWorks settings asset and derives its Resources path and editor menu name by
 * appending that name to shared roots.
 */
namespace Wellano.IGAWorks
{
    public static class IGAWorksDef
    {
        public const string FILE_NAME_IGAWORKS_SETTINGS   = "IGAWorksSettings";
        public const string PATH_RESOURCES_IGAWORKS_SETTINGS = CoreDef.PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_IGAWORKS_SETTINGS;
        public const string MENU_NAME_IGAWORKS_SETTINGS = CoreDef.MENU_NAME_SETTINGS_ROOT + FILE_NAME_IGAWORKS_SETTINGS;
    }
}

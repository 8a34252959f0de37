/*
 * Defines a callback delegate that takes an error ID and a text, and holds the resource path and
 * menu name of the TokyoAds settings file, both built from CoreDef roots.
 */
namespace Wellano.Xeno.Ads
{
    public delegate void NetCallback( int nErrorID , string strText );

    public static class TokyoAdsDef
    {
        public const string FILE_NAME_TOKYO_ADS_SETTINGS = "TokyoAdsSettings";
        public const string PATH_RESOURCES_TOKYO_ADS_SETTINGS = CoreDef.PATH_RESOURCES_SETTINGS_ROOT + FILE_NAME_TOKYO_ADS_SETTINGS;
        public const string MENU_NAME_TOKYO_ADS_SETTINGS = CoreDef.MENU_NAME_SETTINGS_ROOT + FILE_NAME_TOKYO_ADS_SETTINGS;
    }
}

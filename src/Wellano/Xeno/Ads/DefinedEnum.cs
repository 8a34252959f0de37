/*
 * Ad network, ad format and banner position choices; AdMedia's None is its zero value.
 */
namespace Wellano.Xeno.Ads
{
    public enum AdMedia
    {
        None,

        Admob,
        IronSource,
    }

    public enum AdType
    {
        Banner,
        Rectangle,
        Interstitial,
        RewardBasedVideo,
    }

    public enum AdBannerPosition
    {
        Top,
        Center,
        Bottom,
    }
}

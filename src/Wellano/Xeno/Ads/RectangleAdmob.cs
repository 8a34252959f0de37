using Wellano.Xeno.Domain;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Wellano.Xeno.Ads
{
    /// <summary>
    /// The Admob banner in the medium-rectangle size, under the rectangle unit id. Load, Show,
    /// Hide and Destroy are the banner's.
    /// </summary>
    public class RectangleAdmob : BannerAdmob, IRectangle
    {
        public override void Create(AdBannerPosition position)
        {
            unitId = domain.adsSettings.Value.GetAdmobUnitId(AdType.Rectangle);
            bannerView = new BannerView(unitId, AdSize.MediumRectangle, ConvertToAdPosition(position));

            bannerView.OnAdLoaded += (sender, e) =>
            {
                OnLoaded();
            };
            bannerView.OnAdFailedToLoad += (sender, e) =>
            {
                OnFailedToLoad();
            };
            bannerView.OnAdLeavingApplication += (sender, e) =>
            {
                OnLeaveApplicationWhenAdsClick();
            };
        }
    }
}

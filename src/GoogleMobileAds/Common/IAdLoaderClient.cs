using System;

namespace GoogleMobileAds.Common
{
    // Client interface for AdLoader plugins.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// LoadAd returns nothing, so failures are reported only through this event.
        /// </summary>
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Initiates a request to load an ad.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}

namespace GoogleMobileAds.Api
{
    // The gender options supported by the |AdRequest| class.
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so it is the default value.
        /// </summary>
        Unknown,
        Male,
        Female
    }

    // Ad types that are returned from native ad request.
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}

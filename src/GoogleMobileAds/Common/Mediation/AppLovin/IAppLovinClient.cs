namespace GoogleMobileAds.Common.Mediation.AppLovin
{
    // Client interface for AppLovin.
    // See https://github.com/AppLovin/AppLovin-MAX-Unity-Plugin
    public interface IAppLovinClient
    {
        // Initializes the AppLovin SDK.
        void Initialize();

        // Sets user consent to collect user data in order to serve personalized ads.
        // See https://dash.applovin.com/documentation/mediation/unity/getting-started/privacy#eu-umps
        void SetHasUserConsent(bool hasUserConsent);

        // Sets if the user is over the age of 16 in accordance with GDPR consent.
        // See https://dash.applovin.com/documentation/mediation/unity/getting-started/privacy#eu-umps
        void SetIsAgeRestrictedUser(bool isAgeRestrictedUser);
    }
}

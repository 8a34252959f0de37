using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Client interface for custom native plugins.
    public interface ICustomNativeTemplateClient
    {
        // Returns the templateId of the CustomNativeTemplate. This should match the ID provided in the NetworkRequest
        string GetTemplateId();

        // Returns the image byte array associated with the key of the CustomNativeTemplateAd else null.
        byte[] GetImageByteArray(string key);

        // Gets the list of available Asset keys.
        List<string> GetAvailableAssetNames();

        // Gets the text associated with the key of the CustomNativeTemplateAd.
        string GetText(string key);

        // Performs a click action on the CustomNativeTemplateAd.
        void PerformClick(string assetName);

        // If the developer determines that the impression has occurred on the 
        // CustomNativeTemplateAd object, then it can record the impression.
        void RecordImpression();
    }
}

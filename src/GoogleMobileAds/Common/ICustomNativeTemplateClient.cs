using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Assets are looked up by name. GetAvailableAssetNames lists the keys valid for
    /// GetImageByteArray and GetText, and images come back as raw bytes.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the ID of the template for this ad.
        string GetTemplateId();

        // Returns the image for the given key.
        byte[] GetImageByteArray(string key);

        // Returns the names of all image and string assets.
        List<string> GetAvailableAssetNames();

        // Returns the string assets for the given key.
        string GetText(string key);

        // Performs the tap action of the given asset.
        void PerformClick(string assetName);

        // Records an impression for this ad.
        void RecordImpression();
    }
}

using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Per-ad wrapper: assets are looked up by string key, and clicks and impressions are reported
    /// back through it.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Get the custom native template ID.
        string GetTemplateId();

        // Gets the image associated with the key in bytes.
        byte[] GetImageByteArray(string key);

        // Returns a List<string> of all asset ids.
        List<string> GetAvailableAssetNames();

        // Returns the string asset associated with the key.
        string GetText(string key);

        // Notifying remote SDK that the user has clicked the native ad.
        void PerformClick(string assetName);

        // Record the impression on a remote SDK.
        void RecordImpression();
    }
}

using System;


namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Loader results come only through the two events. LoadAd returns nothing.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when an ad fails to load.
        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a custom native ad is loaded.
        event EventHandler<Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Requests a native ad using the default options.
        void LoadAd(Api.AdRequest request);
    }
}

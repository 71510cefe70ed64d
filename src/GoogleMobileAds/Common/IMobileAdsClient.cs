namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform side of the ads SDK: setup, plus volume and mute for ads.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initializes the Google Mobile Ads SDK.
        void Initialize(string appId);

        // Sets the volume of the application.
        void SetApplicationVolume(float volume);

        // Mutes or unmutes all application ads volume.
        void SetApplicationMuted(bool muted);
    }
}

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Only one member, so the default value is CustomTemplate.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A native ad type with a developer-defined fixed format and style.
        /// </summary>
        CustomTemplate
    }
}

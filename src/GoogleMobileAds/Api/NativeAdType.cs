namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the types of native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, with value zero, so a default value reads as CustomTemplate.
        /// </summary>
        CustomTemplate //目前只有自定义的
    }
}

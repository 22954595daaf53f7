namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the possible gender information of a user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero, so an unset gender reads as Unknown.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents positions where ads can be placed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top is zero, so an unset position means Top.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}

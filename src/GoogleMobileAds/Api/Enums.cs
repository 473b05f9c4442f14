namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner can be positioned at the top of the screen and centered horizontally or
    /// placed at the bottom of the screen and centered horizontally.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    /// <summary>
    /// Values follow declaration order from 0, so new entries must go at the end to keep stored
    /// values valid.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    /// Native ad type enum.
    public enum NativeAdType
    {
        CustomTemplate
    }
}

namespace GoogleMobileAds.Api
{
    // AdPosition enum indicates the position on the screen where an ad will be placed.
    public enum AdPosition
    {
        /// <summary>
        /// Only Top is numbered; the rest follow as 1 to 5, so inserting a member shifts them.
        /// </summary>
        Top = 0,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

}

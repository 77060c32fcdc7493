namespace GoogleMobileAds.Api
{
    // Gender specifies a user's gender.
    public enum Gender
    {
        /// <summary>
        /// Male and Female follow as 1 and 2; inserting a member shifts them.
        /// </summary>
        Unknown = 0,
        Male,
        Female
    }
}

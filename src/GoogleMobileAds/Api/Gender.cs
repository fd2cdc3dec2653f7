namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents possible gender values.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Corresponds to unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Corresponds to male gender.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Corresponds to female gender.
        /// </summary>
        Female = 2
    }
}

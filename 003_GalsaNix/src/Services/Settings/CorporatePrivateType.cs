namespace GalsaNix.Services.Settings
{
    /// <summary>
    /// The type of user configuration
    /// </summary>
    public enum CorporatePrivateType
	{
        /// <summary>
        /// The never set type
        /// </summary>
        NeverSet = 0,
        /// <summary>
        /// The corporate type
        /// </summary>
        Corporate = 1,
        /// <summary>
        /// The private type
        /// </summary>
        Private = 2
	}
}

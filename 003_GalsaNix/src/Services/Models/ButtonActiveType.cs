namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Exit button status
    /// </summary>
    public enum ButtonActiveType
    {
        /// <summary>
        /// Exit button is disabled
        /// </summary>
        DISABLED,
        /// <summary>
        /// Exit button is enabled
        /// </summary>
        ENABLED
    }
}

namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Mobile mode
    /// </summary>
    public enum MobileMode
    {
        /// <summary>
        /// Single device button pressing
        /// </summary>
        SINGLE,
        /// <summary>
        /// Continuos, press button multiple times during openning
        /// </summary>
        CONTINUOUS,
    }
}

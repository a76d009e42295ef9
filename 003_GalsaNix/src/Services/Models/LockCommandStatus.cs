namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Represents the status of specific command for hardware
    /// </summary>
    public enum LockCommandStatus
    {
        /// <summary>
        /// The supported
        /// </summary>
        SUPPORTED=1,
        /// <summary>
        /// The not supported
        /// </summary>
        NOT_SUPPORTED,
        /// <summary>
        /// The configurable
        /// </summary>
        CONFIGURABLE
    }
}

namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Represents the hardware lock types
    /// </summary>
    public enum LockType
    {
        /// <summary>
        /// Lock with lach type
        /// </summary>
        LATCH,
        /// <summary>
        /// Lock with bolt type
        /// </summary>
        BOLT
    }
}

namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Represents the lock direction (CW- clock wise, CCW- counter clock wise) for the hardware
    /// </summary>
    public enum LockDirection
    {
        /// <summary>
        /// The clock wise direction
        /// </summary>
        CW,
        /// <summary>
        /// The counter clock wise direction
        /// </summary>
        CCW
    }
}

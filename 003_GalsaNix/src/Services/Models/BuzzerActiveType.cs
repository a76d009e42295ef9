namespace GalsaNix.Services.Models
{
    /// <summary>
    /// The buzzer status
    /// </summary>
    public enum BuzzerActiveType
    {
        /// <summary>
        /// Buzzer is disabled
        /// </summary>
        DISABLED,
        /// <summary>
        /// Buzzer is enabled
        /// </summary>
        ENABLED
    }
}

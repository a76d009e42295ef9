namespace GalsaNix.Services.Models
{
    /// <summary>
    /// The hardware power supply types
    /// </summary>
    public enum PowerSupplyType
    {
        /// <summary>
        /// Battery powered device
        /// </summary>
        BATTERY = 1,
        /// <summary>
        /// Cable powered device
        /// </summary>
        CABLE = 2,
        /// <summary>
        /// Battery powered device (but hardware does not support measuring)
        /// </summary>
        NOT_MEASURABLE_BATTERY = 3,
        /// <summary>
        /// Cable and battery powered device
        /// </summary>
        CABLE_BATTERY = 4
    }
}

namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Server command type
    /// </summary>
    public enum TalvatroServerCommandType : short
    {
        /// <summary>
        /// Open door
        /// </summary>
        OpenDoor = 1,
        /// <summary>
        /// Lock door
        /// </summary>
        LockDoor = 2,
        /// <summary>
        /// Authentication with the unit (used as a log type)
        /// </summary>
        Authentication = 23,
        /// <summary>
        /// Get firmware version
        /// </summary>
        GetSoftwareVersion = 10,
        /// <summary>
        /// Get hardware version
        /// </summary>
        GetHardwareVersion = 11,
        /// <summary>
        /// Get signal strength
        /// </summary>
        GetTxSignalStrength = 12,
        /// <summary>
        /// Get battery voltage
        /// </summary>
        GetBatteryVoltage = 17,
        /// <summary>
        /// Get hardware type
        /// </summary>
        GetHardwareType = 25,
        /// <summary>
        /// Get number of update events
        /// </summary>
        GetConnectionCounter = 26,
        /// <summary>
        /// Get current reply timeouts
        /// </summary>
        GetTimeouts = 27,
        /// <summary>
        /// Get tx signal strength for BTLE
        /// </summary>
        GetTxSignalStrengthBle = 35,
        /// <summary>
        /// Sets the tx signal strength.
        /// </summary>
        SetTxSignalStrength = 21,
        /// <summary>
        /// Sets the led flash settings.
        /// </summary>
        SetLedOnOffStatus = 22,
        /// <summary>
        /// Provides reply timeouts in milliseconds
        /// </summary>
        TimeoutsEnc = 29,
        /// <summary>
        /// Server can cancel command server will respond
        /// </summary>
        GeneralMessage = 32,
        /// <summary>
        /// Send tx signal strength command (0,1,2,3)
        /// </summary>
        SetTxSignalStrengthBle = 36,
        /// <summary>
        /// Set hardware type
        /// </summary>
        SetHardwareType = 85,
        /// <summary>
        /// Disconnect after the last command
        /// </summary>
        DisconnectAfter = 96,
        /// <summary>
        /// The unknown
        /// </summary>
        Unknown = 95,
    }
}

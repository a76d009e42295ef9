namespace GalsaNix.Services.Models
{
    /// <summary>
    /// Unit type
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Public
        /// </summary>
        PUBLIC = 1,
        /// <summary>
        /// Private
        /// </summary>
        PRIVATE = 2,
        /// <summary>
        /// The lock
        /// </summary>
        LOCK = 3,
        /// <summary>
        /// The public maximum power
        /// </summary>
        PUBLIC_MAX_POWER = 4,
        /// <summary>
        /// The lockable motorlock
        /// </summary>
        LOCKABLE_MOTORLOCK = 6,
        /// <summary>
        /// The strike
        /// </summary>
        STRIKE = 7,
        /// <summary>
        /// The keybox staircase
        /// </summary>
        KEYBOX_STAIRCASE = 9,
        /// <summary>
        /// The keybox private
        /// </summary>
        KEYBOX_PRIVATE = 10,
        /// <summary>
        /// The keybox staircase maximum power
        /// </summary>
        KEYBOX_STAIRCASE_MAX_POWER = 11,
        /// <summary>
        /// The motorlock BLE
        /// </summary>
        MOTORLOCK_BLE = 12,
        /// <summary>
        /// The strike BLE
        /// </summary>
        STRIKE_BLE = 13,
        /// <summary>
        /// The keybox private BLE
        /// </summary>
        KEYBOX_PRIVATE_BLE = 14,
        /// <summary>
        /// The motorlock v2 BLE
        /// </summary>
        MOTORLOCK_V2_BLE = 15,
        /// <summary>
        /// The talvatro PCB 5 3
        /// </summary>
        TALVATRO_PCB_5_3 = 16,
        /// <summary>
        /// The keybox motorized v2
        /// </summary>
        KEYBOX_MOTORIZED_V2 = 17,
        /// <summary>
        /// The WiFi online unit
        /// </summary>
        WiFiOnline = 18,
        /// <summary>
        /// The WiFi online unit with a motor
        /// </summary>
        WiFiOnlineWithMotor = 19,
        /// <summary>
        /// The RF biometric reader
        /// </summary>
        RFBiometricReader = 20
    }
}

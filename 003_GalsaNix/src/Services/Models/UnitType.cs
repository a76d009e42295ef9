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
        RFBiometricReader = 20,
        /// <summary>
        /// The velvonix talvatro lock I
        /// </summary>
        VELVONIX_TALVATRO_LOCK_I = 21,
        /// <summary>
        /// The autolatch type II
        /// </summary>
        AUTOLATCH_TYPE_II = 22,
        /// <summary>
        /// The autolatch type small
        /// </summary>
        AUTOLATCH_TYPE_SMALL = 23,
        /// <summary>
        /// The autolatch type III
        /// </summary>
        AUTOLATCH_TYPE_III = 24,
        /// <summary>
        /// The keybox card
        /// </summary>
        KEYBOX_CARD = 25,
        /// <summary>
        /// The keybox
        /// </summary>
        KEYBOX = 26,
        /// <summary>
        /// The viking keybox
        /// </summary>
        VIKING_KEYBOX = 27,
        /// <summary>
        /// The key holder
        /// </summary>
        KEY_HOLDER = 28,
        /// <summary>
        /// The keymatic
        /// </summary>
        KEYMATIC = 29,
        /// <summary>
        /// The bobi timer
        /// </summary>
        BOBI_TIMER = 30,
        /// <summary>
        /// The ground floor bell
        /// </summary>
        GROUND_FLOOR_BELL = 31,
        /// <summary>
        /// The talvatro staircase light switch
        /// </summary>
        TALVATRO_STAIRCASE_LIGHT_SWITCH = 32,
        /// <summary>
        /// The talvatro staircase light switch new display
        /// </summary>
        TALVATRO_STAIRCASE_LIGHT_SWITCH_NEW_DISPLAY = 33,
        /// <summary>
        /// The talvatro electronic strike
        /// </summary>
        TALVATRO_ELECTRONIC_STRIKE = 34,
        /// <summary>
        /// The viking door strike
        /// </summary>
        VIKING_DOOR_STRIKE = 35
    }
}

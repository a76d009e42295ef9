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
        /// Request the unit's error code
        /// </summary>
        ErrorCodeRequest = 97,
        /// <summary>
        /// Confirm with a beep
        /// </summary>
        BeepConfirmation = 98,
        /// <summary>
        /// Request the unit's serial number
        /// </summary>
        UnitSerialNumberRequest = 99,
        /// <summary>
        /// Arguments of the unlock
        /// </summary>
        UnlockArguments = 100,
        /// <summary>
        /// Start the tamper alarm after an unlock
        /// </summary>
        TamperStartAfterUnlock = 101,
        /// <summary>
        /// Start the tamper alarm
        /// </summary>
        TamperStart = 102,
        /// <summary>
        /// Send the landscape properties
        /// </summary>
        SendLandscapeProperties = 103,
        /// <summary>
        /// Send a landscape element
        /// </summary>
        SendLandscapeElement = 104,
        /// <summary>
        /// Start command
        /// </summary>
        StartCommand = 105,
        /// <summary>
        /// Get the app user's name
        /// </summary>
        TalvatroAppUserNameGet = 106,
        /// <summary>
        /// Get the app user's password
        /// </summary>
        TalvatroAppUserPasswordGet = 107,
        /// <summary>
        /// Programming mode
        /// </summary>
        ProgrammingMode = 108,
        /// <summary>
        /// Request the EM pincode
        /// </summary>
        EmPincodeRequest = 109,
        /// <summary>
        /// Read the global UDID
        /// </summary>
        ReadGlobalUdid = 110,
        /// <summary>
        /// Read the memory card
        /// </summary>
        ReadMemoryCard = 111,
        /// <summary>
        /// Read the maximum number of records
        /// </summary>
        ReadMaxRecordsCount = 112,
        /// <summary>
        /// Read the number of keys
        /// </summary>
        ReadKeyCount = 113,
        /// <summary>
        /// Read a key record
        /// </summary>
        ReadKeyRecord = 114,
        /// <summary>
        /// Read the time table
        /// </summary>
        ReadTimeTab = 115,
        /// <summary>
        /// Write the time table
        /// </summary>
        WriteTimeTab = 116,
        /// <summary>
        /// Write a key record
        /// </summary>
        WriteKeyRecord = 117,
        /// <summary>
        /// Read the output durations
        /// </summary>
        ReadOutputDurations = 118,
        /// <summary>
        /// Write the output durations
        /// </summary>
        WriteOutputDurations = 119,
        /// <summary>
        /// Write the time
        /// </summary>
        WriteTime = 120,
        /// <summary>
        /// Write the configuration
        /// </summary>
        WriteConfiguration = 121,
        /// <summary>
        /// Read the configuration
        /// </summary>
        ReadConfiguration = 122,
        /// <summary>
        /// Send the voltage and RSSI
        /// </summary>
        SendVoltageAndRsssi = 123,
        /// <summary>
        /// The unknown
        /// </summary>
        Unknown = 95,
    }
}

/*
 * Identifiers of data items a unit command can carry, stored as short. The values are explicit and
 * have gaps, so never renumber them or rely on declaration order.
 */
namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    public enum TalvatroUnitCommandDataType : short
    {
        Undefined = 0,
        TxSignalStrength = 1,
        BatteryStatus = 3,
        SoftwareVersion = 7,
        HardwareVersion = 8,
        LedMask = 11, 
        ConnectionCounter = 14,
        HardwareType = 15,
        Timeouts = 16,
        TimeoutsEnc = 22,
        CountryCode1 = 31,
        TotalMemory = 32,
        MaxRecordCount = 33,
        KeysCount = 34,
        Key = 35,
        OutputLineConfig = 36,
        Time = 37,
        OuputLineConfigWithConfigMask = 38,
        /// <summary>
        /// This value is 30 and is declared last, but numerically it falls between TimeoutsEnc (22)
        /// and CountryCode1 (31).
        /// </summary>
        TxSignalStrengthBLE = 30
    }
}

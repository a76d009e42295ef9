/*
 * Answers whether a server command type is in a fixed set of supported command types. The set is a
 * static array of short values built once for the whole class. Each query casts the enum value to
 * short and searches that array linearly, so there is no per-instance state and concurrent callers
 * share the same data.
 */
using System.Linq;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.Services.Models;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    class SupportedCommandsManager : ISupportedCommandsManager
    {
        /// <summary>
        /// Holds 28 entries, and their order has no effect on lookup. Entries are compared after
        /// casting to short, so adding a command type here is all IsCommandSupported needs to
        /// report it as supported.
        /// </summary>
        private static readonly short[] SupportedTypes =
        {
            (short)TalvatroServerCommandType.ErrorCodeRequest,
            (short)TalvatroServerCommandType.GetSoftwareVersion,
            (short)TalvatroServerCommandType.BeepConfirmation,
            (short)TalvatroServerCommandType.UnitSerialNumberRequest,
            (short)TalvatroServerCommandType.UnlockArguments,
            (short)TalvatroServerCommandType.TamperStartAfterUnlock,
            (short)TalvatroServerCommandType.TamperStart,
            (short)TalvatroServerCommandType.SendLandscapeProperties,
            (short)TalvatroServerCommandType.SendLandscapeElement,
            (short)TalvatroServerCommandType.StartCommand,
            (short)TalvatroServerCommandType.TalvatroAppUserNameGet,
            (short)TalvatroServerCommandType.TalvatroAppUserPasswordGet,
            (short)TalvatroServerCommandType.ProgrammingMode,
            (short)TalvatroServerCommandType.EmPincodeRequest,
            (short)TalvatroServerCommandType.OpenDoor,
            (short)TalvatroServerCommandType.LockDoor,
            (short)TalvatroServerCommandType.GetHardwareVersion,
            (short)TalvatroServerCommandType.GetTxSignalStrength,
            (short)TalvatroServerCommandType.GetBatteryVoltage,
            (short)TalvatroServerCommandType.GetHardwareType,
            (short)TalvatroServerCommandType.GetConnectionCounter,
            (short)TalvatroServerCommandType.GetTimeouts,
            (short)TalvatroServerCommandType.GetTxSignalStrengthBle,
            (short)TalvatroServerCommandType.SetTxSignalStrength,
            (short)TalvatroServerCommandType.SetLedOnOffStatus,
            (short)TalvatroServerCommandType.TimeoutsEnc,
            (short)TalvatroServerCommandType.SetTxSignalStrengthBle,
            (short)TalvatroServerCommandType.SetHardwareType,
        };
        public bool IsCommandSupported(TalvatroServerCommandType talvatroServerCommandType)
        {
            // Uses a LINQ Contains search over the array. Any value not listed, including a
            // numeric value with no named enum member, returns false.
            return SupportedTypes.Contains((short)talvatroServerCommandType);
        }
    }
}

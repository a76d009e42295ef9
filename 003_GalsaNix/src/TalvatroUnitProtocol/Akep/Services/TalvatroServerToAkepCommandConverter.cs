/*
 * Turns a server-side command into a unit command. Read and write commands are told apart by two
 * disjoint sets, and both look up the unit data type in one shared map. OpenDoor and LockDoor are
 * handled separately, and anything else is rejected as unknown. The map has exactly the 26 members
 * of the two sets (16 reads, 10 writes), so every set member has an entry.
 */
using System;
using System.Collections.Generic;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    class TalvatroServerToAkepCommandConverter : ITalvatroServerToAkepCommandConverter
    {
        #region Private Fields

        /// <summary>
        /// Passed only to open and lock commands.
        /// </summary>
        private readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;

        /// <summary>
        /// Several server commands share a data type. Get and Set TxSignalStrength both map to
        /// TxSignalStrength, and five commands map to OutputLineConfig. Direction therefore comes
        /// from the sets, never from this value. A command added to either set without an entry
        /// here would fail the indexer lookup.
        /// </summary>
        private readonly Dictionary<TalvatroServerCommandType, TalvatroUnitCommandDataType> CommandDataTypes = new Dictionary
            <TalvatroServerCommandType, TalvatroUnitCommandDataType>
        {
            {TalvatroServerCommandType.GetHardwareVersion, TalvatroUnitCommandDataType.HardwareVersion},
            {TalvatroServerCommandType.GetTxSignalStrength, TalvatroUnitCommandDataType.TxSignalStrength},
            {TalvatroServerCommandType.GetBatteryVoltage, TalvatroUnitCommandDataType.BatteryStatus},
            {TalvatroServerCommandType.GetHardwareType, TalvatroUnitCommandDataType.HardwareType},
            {TalvatroServerCommandType.GetConnectionCounter, TalvatroUnitCommandDataType.ConnectionCounter},
            {TalvatroServerCommandType.GetTimeouts, TalvatroUnitCommandDataType.Timeouts},
            {TalvatroServerCommandType.GetTxSignalStrengthBle, TalvatroUnitCommandDataType.TxSignalStrengthBLE},
            {TalvatroServerCommandType.SetTxSignalStrength, TalvatroUnitCommandDataType.TxSignalStrength},
            {TalvatroServerCommandType.SetLedOnOffStatus, TalvatroUnitCommandDataType.LedMask},
            {TalvatroServerCommandType.TimeoutsEnc, TalvatroUnitCommandDataType.TimeoutsEnc},
            {TalvatroServerCommandType.SetTxSignalStrengthBle, TalvatroUnitCommandDataType.TxSignalStrengthBLE},
            {TalvatroServerCommandType.SetHardwareType, TalvatroUnitCommandDataType.HardwareType},
            {TalvatroServerCommandType.ReadGlobalUdid, TalvatroUnitCommandDataType.CountryCode1},
            {TalvatroServerCommandType.ReadMemoryCard, TalvatroUnitCommandDataType.TotalMemory},
            {TalvatroServerCommandType.GetSoftwareVersion, TalvatroUnitCommandDataType.SoftwareVersion},
            {TalvatroServerCommandType.ReadMaxRecordsCount, TalvatroUnitCommandDataType.MaxRecordCount},
            {TalvatroServerCommandType.ReadKeyCount, TalvatroUnitCommandDataType.KeysCount},
            {TalvatroServerCommandType.ReadKeyRecord, TalvatroUnitCommandDataType.Key},
            {TalvatroServerCommandType.ReadTimeTab, TalvatroUnitCommandDataType.OutputLineConfig},
            {TalvatroServerCommandType.WriteTimeTab, TalvatroUnitCommandDataType.OutputLineConfig},
            {TalvatroServerCommandType.WriteKeyRecord, TalvatroUnitCommandDataType.Key},
            {TalvatroServerCommandType.ReadOutputDurations, TalvatroUnitCommandDataType.OutputLineConfig},
            {TalvatroServerCommandType.WriteOutputDurations, TalvatroUnitCommandDataType.OutputLineConfig},
            {TalvatroServerCommandType.WriteTime, TalvatroUnitCommandDataType.Time},
            {TalvatroServerCommandType.WriteConfiguration, TalvatroUnitCommandDataType.OuputLineConfigWithConfigMask},
            {TalvatroServerCommandType.ReadConfiguration, TalvatroUnitCommandDataType.OutputLineConfig},
        };

        /// <summary>
        /// These commands become TalvatroReadCommand, which carries only the data type.
        /// </summary>
        private readonly HashSet<TalvatroServerCommandType> ReadServerCommands = new HashSet<TalvatroServerCommandType>
        {
            TalvatroServerCommandType.GetHardwareVersion,
            TalvatroServerCommandType.GetTxSignalStrength,
            TalvatroServerCommandType.GetBatteryVoltage,
            TalvatroServerCommandType.GetHardwareType,
            TalvatroServerCommandType.GetConnectionCounter,
            TalvatroServerCommandType.GetTimeouts,
            TalvatroServerCommandType.GetTxSignalStrengthBle,
            TalvatroServerCommandType.ReadGlobalUdid,
            TalvatroServerCommandType.ReadMemoryCard,
            TalvatroServerCommandType.GetSoftwareVersion,
            TalvatroServerCommandType.ReadMaxRecordsCount,
            TalvatroServerCommandType.ReadKeyCount,
            TalvatroServerCommandType.ReadKeyRecord,
            TalvatroServerCommandType.ReadTimeTab,
            TalvatroServerCommandType.ReadOutputDurations,
            TalvatroServerCommandType.ReadConfiguration
        };

        /// <summary>
        /// These commands become TalvatroWriteCommand, which also keeps the server command.
        /// </summary>
        private readonly HashSet<TalvatroServerCommandType> WriteServerCommands = new HashSet<TalvatroServerCommandType>
        {
            TalvatroServerCommandType.SetTxSignalStrength,
            TalvatroServerCommandType.SetLedOnOffStatus,
            TalvatroServerCommandType.TimeoutsEnc,
            TalvatroServerCommandType.SetTxSignalStrengthBle,
            TalvatroServerCommandType.SetHardwareType,
            TalvatroServerCommandType.WriteTimeTab,
            TalvatroServerCommandType.WriteKeyRecord,
            TalvatroServerCommandType.WriteOutputDurations,
            TalvatroServerCommandType.WriteTime,
            TalvatroServerCommandType.WriteConfiguration,
        };

        #endregion

        #region Constructor

        public TalvatroServerToAkepCommandConverter(ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper)
        {
            TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
        }

        #endregion

        #region Public Methods

        public ITalvatroUnitCommand CreateAkepUnitCommand(TalvatroServerCommand talvatroServerCommand)
        {
            // Example: GetTxSignalStrength is in the read set and yields
            // TalvatroReadCommand(TxSignalStrength). SetTxSignalStrength is in the write set and
            // yields TalvatroWriteCommand(TxSignalStrength, command). The sets do not overlap, so
            // the order of these checks does not change the result.
            if (ReadServerCommands.Contains(talvatroServerCommand.CommandType))
            {
                return new TalvatroReadCommand(CommandDataTypes[talvatroServerCommand.CommandType]);
            }
            if (WriteServerCommands.Contains(talvatroServerCommand.CommandType))
            {
                return new TalvatroWriteCommand(CommandDataTypes[talvatroServerCommand.CommandType], talvatroServerCommand);
            }
            // OpenDoor and LockDoor are not in the map; they are the only commands that receive
            // the date-time helper.
            if (talvatroServerCommand.CommandType == TalvatroServerCommandType.OpenDoor)
            {
                return new TalvatroOpenCommand(talvatroServerCommand, TalvatroServerDateTimeHelper);
            }
            if (talvatroServerCommand.CommandType == TalvatroServerCommandType.LockDoor)
            {
                return new TalvatroLockCommand(talvatroServerCommand, TalvatroServerDateTimeHelper);
            }

            // Every other command type, including any added to the enum but not to a set, ends
            // here.
            throw new EpUnknownCommandException(
                $"Unknown command type {talvatroServerCommand.CommandType}");
        }

        #endregion
    }
}

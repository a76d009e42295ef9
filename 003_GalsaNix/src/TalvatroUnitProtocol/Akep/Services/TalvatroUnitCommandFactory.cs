/*
 * Maps a unit command type to a new, empty command instance of the matching class. Unknown raises
 * EpUnknownCommandException, the exception ExecuteCommandAsync catches so it can still send a
 * status response. Any value without a case raises ArgumentException.
 */
using System;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    /// <summary>
    /// Factory to create TalvatroUnitCommands
    /// </summary>
    class TalvatroUnitCommandFactory : ITalvatroUnitCommandFactory
    {
        /// <summary>
        /// Create talvatro unit command
        /// </summary>
        /// <param name="talvatroUnitCommandType">TalvatroUnitCommand type</param>
        /// <returns>Concrete ITalvatroUnitCommand</returns>
        public ITalvatroUnitCommand CreateTalvatroUnitCommand(TalvatroUnitCommandType talvatroUnitCommandType)
        {
            switch (talvatroUnitCommandType)
            {
                case TalvatroUnitCommandType.Open:
                    return new TalvatroOpenCommand();
                case TalvatroUnitCommandType.Read:
                    return new TalvatroReadCommand();
                case TalvatroUnitCommandType.Write:
                    return new TalvatroWriteCommand();
                case TalvatroUnitCommandType.Lock:
                    return new TalvatroLockCommand();
                // This has an empty message; only the exception type distinguishes it.
                case TalvatroUnitCommandType.Unknown:
                    throw new EpUnknownCommandException("");
                // Reached by numeric enum values with no case above.
                default:
                    throw new ArgumentException($"Unknown command type {talvatroUnitCommandType}");
            }
        }
    }
}

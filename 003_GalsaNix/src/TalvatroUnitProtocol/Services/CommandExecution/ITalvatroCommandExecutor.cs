using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Services.CommunicationService;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    /// <summary>
    /// The stages are listed in the order in which the progress events are raised.
    /// </summary>
    public enum TalvatroCommandExecutionProgress
    {
        None,
        LookingForDoors,
        CommunicationStarted,
        ConnectingStarted,
        Unlocked,
        Locked,
        CommunicationFinished
    }
    public interface ITalvatroCommandExecutor
    {
        /// <summary>
        /// Both command arguments are optional: the major command defaults to null and the minor
        /// commands to none, so callers must check which commands were actually given.
        /// </summary>
        Task<ITalvatroCommandData[]> ExecuteCommandsAsync(
            CancellationToken cancellationToken, UnitKey unitKey, 
            TalvatroServerCommand majorCommand = null, 
            params TalvatroServerCommand[] minorCommands);

        /// <summary>
        /// Reads the preset's values from the unit; null when the unit gave none.
        /// </summary>
        Task<PresetCommandResult> SendPresetCommandAsync(CancellationToken cancellationToken, UnitKey unitKey, PresetCommand presetCommand);

        event EventHandler<TalvatroUnitCommunicationEventArgs> ProgressMade;
        event EventHandler<ITalvatroCommandData> CommandExecuted;
    }
}

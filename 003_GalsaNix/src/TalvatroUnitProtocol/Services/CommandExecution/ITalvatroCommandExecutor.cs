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
        /// Both command arguments are optional and default to null, so callers must check which
        /// commands were actually given.
        /// </summary>
        Task<ITalvatroCommandData[]> ExecuteCommandsAsync(
            CancellationToken cancellationToken, UnitKey unitKey, 
            TalvatroServerCommand majorCommand = null, 
            params TalvatroServerCommand[] minorCommands);

        event EventHandler<TalvatroUnitCommunicationEventArgs> ProgressMade;
        event EventHandler<ITalvatroCommandData> CommandExecuted;
    }
}

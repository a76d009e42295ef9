/*
 * Drives one command session with a unit. InitWith supplies the ICommunicationService, SayHello
 * opens the session with a UnitKey, ExecuteCommandAsync runs server commands, and SayGoodbye ends
 * it.
 */
using System.Threading;
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using System.Threading.Tasks;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    public interface ICommandExecutionProtocol
    {
        void InitWith(ICommunicationService communicationService);

        Task SayHello(UnitKey unitKey, CancellationToken cancellationToken);

        Task SayGoodbye(CancellationToken cancellationToken);

        /// <summary>
        /// Unlike ITalvatroService.ExecuteCommandAsync, isLast has no default value here, so every
        /// caller must state whether the command is the final one.
        /// </summary>
        Task<ITalvatroUnitCommand> ExecuteCommandAsync(TalvatroServerCommand command, bool isLast, CancellationToken cancellationToken);
    }
}

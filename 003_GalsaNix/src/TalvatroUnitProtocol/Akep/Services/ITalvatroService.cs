/*
 * Runs an Akep session over the assigned CommunicationService: start communication with the local
 * MAC address and keys, execute commands, then stop. Both dependencies are settable properties,
 * which ITalvatroServiceFactory.Create fills.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    public interface ITalvatroService
    {
        ITalvatroUnitCommandFactory TalvatroUnitCommandFactory { get; set; }
        ICommunicationService CommunicationService { get; set; }

        Task StartDeviceCommunication(CancellationToken cancellationToken, byte[] localMacAddress, byte[] AuthenticationKey, byte[] KeyDeriveKey);

        /// <summary>
        /// isLastCommand defaults to true, so a caller sending several commands passes false for
        /// every command except the final one.
        /// </summary>
        Task<ITalvatroUnitCommand> ExecuteCommandAsync(CancellationToken cancellationToken, ITalvatroUnitCommand talvatroUnitCommand, bool isLastCommand = true);

        Task StopDeviceCommunication(CancellationToken cancellationToken);
    }
}

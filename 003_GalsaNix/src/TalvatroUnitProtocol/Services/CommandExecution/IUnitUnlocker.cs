/*
 * Opens either the first door or the door at a given Bluetooth address. Progress is reported
 * through the ProgressMade event and can also be read from CurrentExecutionProgress.
 */
using System.Threading.Tasks;
using System.Threading;
using System;
using GalsaNix.TalvatroUnitProtocol.Services.CommunicationService;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    public interface IUnitUnlocker
    {
        /// <summary>
        /// Holds a TalvatroCommandExecutionProgress value, ranging from None through
        /// CommunicationFinished.
        /// </summary>
        TalvatroCommandExecutionProgress CurrentExecutionProgress { get; }

        Task OpenFirstDoorAsync(CancellationToken cancellationToken);
        Task OpenDoorAsync(String bluetoothAddress, CancellationToken cancellationToken);
        /// <summary>
        /// The Obsolete attribute carries only a message, so callers still compile, with a warning.
        /// </summary>
        [Obsolete("replaced by list of addresses")]
        Task LockFirstDoorAsync(CancellationToken cancellationToken);
        [Obsolete("replaced by list of addresses")]
        Task LockDoorAsync(String bluetoothAddress, CancellationToken cancellationToken);


        event EventHandler<TalvatroUnitCommunicationEventArgs> ProgressMade;
    }
}

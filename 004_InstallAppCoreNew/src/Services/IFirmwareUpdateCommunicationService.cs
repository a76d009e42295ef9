/*
 * A disposable link used to send firmware to a unit. Data comes back through the DataReceived
 * event rather than as return values.
 */
using GalsaNix.TalvatroUnitProtocol;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services
{
    public interface IFirmwareUpdateCommunicationService : IDisposable
    {
        Task SendDataAsync(byte[] data, CancellationToken cancellationToken);

        Task SendFirmwareDataAsync(byte[] data, CancellationToken cancellationToken);
        event EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// The largest chunk size for firmware data that this link offers.
        /// </summary>
        int MaxFirmwareChunkSize { get; }
    }
}

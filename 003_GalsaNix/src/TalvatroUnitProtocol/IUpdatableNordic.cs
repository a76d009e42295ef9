using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.TalvatroUnitProtocol
{
    /// <summary>
    /// Link to a unit in firmware update (DFU) mode: WriteDataAsync writes to its control point,
    /// ReadFirmwareDataAsync writes firmware packets, and its notifications come as DataReceived.
    /// </summary>
    public interface IUpdatableNordic : IDisposable
    {
        event EventHandler<DataReceivedEventArgs> DataReceived;

        Task<bool> WriteDataAsync(byte[] data, CancellationToken cancellationToken);

        Task<bool> ReadFirmwareDataAsync(byte[] data, CancellationToken cancellationToken);
    }
}

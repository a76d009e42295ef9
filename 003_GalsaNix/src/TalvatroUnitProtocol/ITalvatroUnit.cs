using System;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Services;

namespace GalsaNix.TalvatroUnitProtocol
{
    /// <summary>
    /// Bluetooth link to one connected unit. WriteDataAsync sends a chunk of data to the unit;
    /// GetLengthAsync and GetDataAsync take what the unit sent.
    /// </summary>
    public interface ITalvatroUnit : IDisposable
    {
        BluetoothProtocolType BluetoothProtocolType { get; }

        Task<byte[]> GetLengthAsync(CancellationToken cancellationToken);

        Task<byte[]> GetDataAsync(CancellationToken cancellationToken);

        Task<bool> WriteDataAsync(byte[] data, CancellationToken cancellationToken);
    }
}

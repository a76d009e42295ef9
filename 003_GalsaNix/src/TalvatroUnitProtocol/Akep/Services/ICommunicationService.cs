/*
 * Disposable byte channel with cancellable asynchronous send and receive. ITalvatroService and
 * ICommandExecutionProtocol each talk to a unit through one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    public interface ICommunicationService : IDisposable
    {
        Task SendDataAsync(byte[] data, CancellationToken cancellationToken);

        Task<byte[]> ReceiveDataAsync(CancellationToken cancellationToken);
    }
}

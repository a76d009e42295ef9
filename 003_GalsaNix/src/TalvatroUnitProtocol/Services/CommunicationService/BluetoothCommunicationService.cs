/*
 * Sends and receives byte payloads through an ITalvatroUnit. Sending splits the payload into
 * chunks of at most BufferSize bytes and writes each chunk, retrying a failed write once before
 * throwing EpIOException. Receiving first polls the unit for a non-zero length, giving up after a
 * 300 ms timeout or three failed reads. It then fetches the data itself. Dispose releases the unit
 * once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Services.Logs;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommunicationService
{
    internal class BluetoothCommunicationService : ICommunicationService, IDisposable
    {
        private const string Tag = nameof(BluetoothCommunicationService);
        /// <summary>
        /// A value of -1 turns chunking off, so the whole payload goes in one write.
        /// </summary>
        private readonly int BufferSize;
        private readonly ILogService LogService;

        /// <summary>
        /// Not readonly because Dispose clears it.
        /// </summary>
        private ITalvatroUnit TalvatroUnit;

        public BluetoothCommunicationService(ITalvatroUnit doorUnit, ILogService logger, int bufferSize = -1)
        {
            LogService = logger;
            TalvatroUnit = doorUnit;
            BufferSize = bufferSize;

            // An explicit 0 becomes a 90-byte chunk size, while the default -1 is kept as is.
            if (BufferSize == 0)
                BufferSize = 90;
        }

        public async Task SendDataAsync(byte[] data, CancellationToken cancellationToken)
        {
            LogService.Log(Tag, "Writing {0}", data.ToHexString());

            while (data.Any())
            {
                // With one retry, each chunk is tried at most twice.
                const int retryCount = 1;
                // For example, a 200-byte payload with BufferSize 90 is sent as chunks of 90, 90
                // and 20 bytes.
                var sendBufferSize = BufferSize == -1 ? data.Length : Math.Min(data.Length, BufferSize);
                var chunk = data.Take(sendBufferSize).ToArray();
                await SendChunkAsync(chunk, retryCount, cancellationToken);
                data = data.Skip(sendBufferSize).ToArray();
            }
        }

        private async Task SendChunkAsync(byte[] chunk, int retry, CancellationToken cancellationToken)
        {
            var isWritten = await TalvatroUnit.WriteDataAsync(chunk, cancellationToken).ConfigureAwait(false);
            LogService.Log(Tag, "Writing of {0} bytes {1}successfull", chunk.Length, isWritten ? "" : "not ");

            if (!isWritten)
            {
                // Each recursive call lowers the retry budget, so the recursion stops once it
                // reaches zero.
                if (retry > 0)
                {
                    --retry;
                    await SendChunkAsync(chunk, retry, cancellationToken);
                }
                else
                {
                    throw new EpIOException("Could not write data", null);
                }
            }

        }

        public async Task<byte[]> ReceiveDataAsync(CancellationToken cancellationToken)
        {
            var length = 0;
            var maxErrorCount = 3;
            var currentErrorCount = 0;
            var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            cts.CancelAfter(300); // Timeout reading length

            while (length == 0)
            {
                // The timeout is checked only at the start of each pass.
                if (cts.Token.IsCancellationRequested)
                {
                    throw new EpIOException("Timed out when reading length", null);
                }

                try
                {
                    var readLength = await ReadDataLengthAsync(cancellationToken);
                    length = readLength;
                }
                catch (Exception e)
                {
                    ++currentErrorCount;

                    // The first two failures are logged and retried, and the third one throws with
                    // the last exception as its cause.
                    if (currentErrorCount == maxErrorCount)
                    {
                        throw new EpIOException("Could not read length", e);
                    }

                    LogService.Log(Tag, "Exception while reading length : {0};    Ignored", e.Message);
                }

                // A zero length means nothing is ready yet, so the loop waits 50 ms before polling
                // again.
                if (length == 0)
                {
                    await Task.Delay(50, cancellationToken);
                }
            }

            LogService.Log(Tag, "Reading...");

            var data = await TalvatroUnit.GetDataAsync(cancellationToken).ConfigureAwait(false);

            LogService.Log(Tag, "Read {0}", data.ToHexString());

            return data;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private async Task<int> ReadDataLengthAsync(CancellationToken cancellationToken)
        {
            LogService.Log(Tag, "Reading length...");

            cancellationToken.ThrowIfCancellationRequested();

            var lengthData = await TalvatroUnit.GetLengthAsync(cancellationToken).ConfigureAwait(false);
            // Bytes are read big-endian. For example, {0x01, 0x2C} gives (1 << 8) + 0x2C = 300,
            // and an empty array gives 0.
            var length = lengthData.Aggregate(0, (current, aL) => (current << 8) + (aL & 0xFF));

            LogService.Log(Tag, "Read length = {0}", length);

            return length;
        }

        private void Dispose(bool isDisposing)
        {
            // Clearing the field prevents the unit from being disposed twice. The finalizer passes
            // false, so it never touches the unit.
            if (isDisposing && TalvatroUnit != null)
            {
                TalvatroUnit.Dispose();
                TalvatroUnit = null;
            }

            GC.SuppressFinalize(this);
        }

        ~BluetoothCommunicationService()
        {
            Dispose(false);
        }
    }
}

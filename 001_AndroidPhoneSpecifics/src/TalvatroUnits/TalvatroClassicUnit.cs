/*
 * Connects to a Bluetooth Classic device and exchanges framed byte messages over its streams.
 * InitAsync calls RemoveBond, opens a ClassicConnector on a background thread and wraps its
 * streams. Reads and writes then run against those streams under a 5000 ms timeout. Each read
 * returns one whole frame: a two-byte magic, a two-byte big-endian total length, then the body.
 * Dispose calls RemoveBond again and closes the streams and connector, ignoring errors at each
 * step.
 */
using Android.Bluetooth;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.Utils;
using DK.Talvatro.Lib.Bluetooth;
using DK.Talvatro.Lib.Bluetooth.Classic;
using Java.IO;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    class TalvatroClassicUnit : GalsaNix.TalvatroUnitProtocol.ITalvatroUnit, IDisposable
    {
        /// <summary>
        /// Shared limit for both a single frame read and a single write.
        /// </summary>
        private const int TIMEOUT_MS = 5000;
        /// <summary>
        /// Two unsigned shorts, magic and length; the length field counts these four bytes too.
        /// </summary>
        private const int CLASSIC_DATA_HEADER_LENGTH = 4;

        private readonly IContextProvider ContextProvider;
        private BluetoothDevice BluetoothDevice;
        private DK.Talvatro.Lib.Bluetooth.Classic.ClassicConnector Connector;
        private DataInputStream InputStream;
        private DataOutputStream OutputStream;
        /// <summary>
        /// Holds the read started by GetDataAsync until it completes and a caller has observed it.
        /// </summary>
        private Task<byte[]> PendingRead;

        public TalvatroClassicUnit(IContextProvider contextProvider)
        {
            ContextProvider = contextProvider;
        }

        public BluetoothProtocolType BluetoothProtocolType => BluetoothProtocolType.Classic;

        public Task<byte[]> GetLengthAsync(CancellationToken cancellationToken)
        {
            // Returns a fixed one-byte value without touching the stream.
            return Task.FromResult(new byte[] { 1 });
        }

        public async Task<byte[]> GetDataAsync(CancellationToken cancellationToken)
        {
            // A read that outlived its caller is kept and handed to the next call, so only one
            // read ever runs against the stream.
            if (PendingRead == null)
            {
                PendingRead = Task.Run(() => ReadData());
            }
            Task<byte[]> read = PendingRead;
            try
            {
                return await TaskTimeoutsHelper.ExecuteWithTimeout(read, TIMEOUT_MS, cancellationToken);
            }
            finally
            {
                // A read that timed out is still running and stays stored. A faulted read counts
                // as completed, so it is cleared and the next call starts fresh.
                if (read.IsCompleted && PendingRead == read)
                {
                    PendingRead = null;
                }
            }
        }

        public Task<bool> WriteDataAsync(byte[] data, CancellationToken cancellationToken)
        {
            // CancellationToken.None is passed, so only the timeout bounds this call and the
            // caller's token has no effect.
            return TaskTimeoutsHelper.ExecuteWithTimeout(WriteDataAsync(data), TIMEOUT_MS, CancellationToken.None);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private async Task<bool> WriteDataAsync(byte[] data)
        {
            await OutputStream.WriteAsync(data);
            await OutputStream.FlushAsync();
            return true;
        }

        private byte[] ReadData()
        {
            // ReadUnsignedShort reads two bytes big-endian, giving 0 to 65535.
            int magic = InputStream.ReadUnsignedShort();
            int length = InputStream.ReadUnsignedShort();
            // Example: length 10 rebuilds 4 header bytes below and reads 6 more; length 3 throws
            // here.
            if (length < CLASSIC_DATA_HEADER_LENGTH)
            {
                throw new IOException("Invalid message length: " + length);
            }
            byte[] data = new byte[length];
            // The header bytes are written back so the caller receives the frame exactly as it
            // arrived.
            data[0] = (byte)((magic >> 8) & 0xFF);
            data[1] = (byte)(magic & 0xFF);
            data[2] = (byte)((length >> 8) & 0xFF);
            data[3] = (byte)(length & 0xFF);
            // Blocks until every remaining byte has arrived or the stream fails.
            InputStream.ReadFully(data, CLASSIC_DATA_HEADER_LENGTH, length - CLASSIC_DATA_HEADER_LENGTH);

            return data;
        }

        public async Task InitAsync(BluetoothDevice bluetoothDevice, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The token is checked only before the task starts; a running RemoveBond is not
            // interrupted.
            await Task.Run(() => new BluetoothBase(ContextProvider.Context).RemoveBond(bluetoothDevice), cancellationToken);
            this.BluetoothDevice = bluetoothDevice;
            cancellationToken.ThrowIfCancellationRequested();
            Connector = new ClassicConnector(ContextProvider.Context, this.BluetoothDevice);
            cancellationToken.ThrowIfCancellationRequested();
            await Task.Run(() => Connector.Open(), cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            // The streams exist only after Open returns. InitAsync must finish before GetDataAsync
            // or WriteDataAsync is called.
            InputStream = new DataInputStream(Connector.InputStream);
            OutputStream = new DataOutputStream(Connector.OutputStream);
        }

        /// <summary>
        /// Teardown runs in order: bond, then streams, then connector, each guarded so one failure
        /// does not stop the rest.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if (BluetoothDevice != null)
                {
                    try
                    {
                        new BluetoothBase(ContextProvider.Context).RemoveBond(BluetoothDevice);
                    }
                    catch { }
                    finally
                    {
                        BluetoothDevice = null;
                    }
                }

                try
                {
                    if (InputStream != null)
                    {
                        InputStream.Dispose();
                        InputStream = null;
                    }

                    if (OutputStream != null)
                    {
                        OutputStream.Dispose();
                        OutputStream = null;
                    }
                }
                catch { }

                if (Connector != null)
                {
                    try
                    {
                        Connector.Close();
                    }
                    catch { }
                    finally
                    {
                        // Runs from finally, so the connector is disposed even when Close throws.
                        Connector.Dispose();
                        Connector = null;
                    }
                }
            }

            GC.SuppressFinalize(this);
        }

        ~TalvatroClassicUnit()
        {
            // With false nothing is released; only the finalizer suppression in Dispose runs.
            Dispose(false);
        }
    }
}

/*
 * Base class for a Bluetooth LE unit that wraps Android GATT callbacks in awaitable tasks: connect
 * with retries, discover the unit's service, then read or write characteristics. Every operation
 * attaches lambdas to the shared TalvatroBluetoothGattCallback events, completes a
 * TaskCompletionSource from them, waits with a timeout, and detaches the lambdas in finally.
 * Subclasses must set BluetoothDevice before ConnectAsync and supply ServiceGUID and
 * InitCharacteristics. DiscoverServicesAsync needs the BluetoothGatt from ConnectAsync. Reads and
 * writes throw unless the callback reports IsConnected.
 */
using InstallApp.CoreNew.Helpers;
using InstallApp.CoreNew.Strings;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.Services.Logs;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.UiThread;
using GalsaNix.Utils;
using Android.Bluetooth;
using Java.Util;

using Object = Java.Lang.Object;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    public abstract class LEUnit
    {
        private readonly string Tag = "LEUnit";

        /// <summary>
        /// One callback instance serves the whole lifetime of the unit, so each operation detaches
        /// its own handlers when it ends; otherwise handlers from finished calls would stay
        /// subscribed and pile up.
        /// </summary>
        protected readonly TalvatroBluetoothGattCallback BluetoothGattCallback;
        protected readonly IContextProvider ContextProvider;
        protected readonly ILogService LogService;
        protected readonly IUiThreadProvider UiThreadProvider;

        /// <summary>
        /// Set by the subclass; ConnectAsync calls ConnectGatt on it and does not check for null.
        /// </summary>
        protected BluetoothDevice BluetoothDevice;
        /// <summary>
        /// Reassigned by ConnectAsync and again by each completed service discovery, which stores
        /// the GATT object carried in the event args.
        /// </summary>
        protected BluetoothGatt BluetoothGatt;

        /// <summary>
        /// DiscoverServicesAsync looks up this service on the GATT server; if it is still absent
        /// after the refresh-and-retry step, that attempt fails.
        /// </summary>
        protected abstract UUID ServiceGUID { get; }

        /// <summary>
        /// Timeout for each chunk write, passed to ExecuteWithTimeout like the 5000 used for reads
        /// and discovery.
        /// </summary>
        private readonly int CHUNK_WRITE_TIMEOUT = 1000;
        
        private ITalvatroServerLogService _talvatroServerLogService;


        protected LEUnit(
            IContextProvider contextProvider,
            ILogService logService,
            IUiThreadProvider uiThreadProvider,
            ITalvatroServerLogService talvatroServerLogService)
        {
            LogService = logService;
            UiThreadProvider = uiThreadProvider;
            ContextProvider = contextProvider;
            _talvatroServerLogService = talvatroServerLogService;

            // Built here rather than injected, so each unit gets its own callback and its own
            // event subscribers.
            BluetoothGattCallback = new TalvatroBluetoothGattCallback(LogService, _talvatroServerLogService);
        }

        public BluetoothProtocolType BluetoothProtocolType => BluetoothProtocolType.LE;

        /// <summary>
        /// Called once the service is found and before DiscoverServicesAsync returns, so the
        /// subclass can pick its characteristics out of the service.
        /// </summary>
        protected abstract void InitCharacteristics(BluetoothGattService gattDeviceService);

        /// <summary>
        /// If connectionRetryCount is 0 the loop never runs and the method returns without
        /// connecting or throwing.
        /// </summary>
        protected async Task ConnectAsync(int connectionRetryCount, int connectionRetryTimeout, CancellationToken cancellationToken) {
            var connectionSuccessTCS = new TaskCompletionSource<object>();

            // The lambdas capture the variable connectionSuccessTCS, not its value, so after it is
            // reassigned in the loop they complete the current attempt's source. TrySet keeps a
            // second event from throwing on an already completed source.
            EventHandler BluetoothGattCallback_ConnectionSuccess = (s, e) => connectionSuccessTCS.TrySetResult(new object());
            EventHandler BluetoothGattCallback_ConnectionFailed = (s, e) => connectionSuccessTCS.TrySetException(new BluetoothCommunicationException(Errors.NoUnitScanned));

            for (int i = 0; i < connectionRetryCount; i++) {

                // A completed source cannot be reset, so each attempt needs a fresh one.
                connectionSuccessTCS = new TaskCompletionSource<object>();

                BluetoothGattCallback.ConnectionSuccess += BluetoothGattCallback_ConnectionSuccess;
                BluetoothGattCallback.ConnectionFailed += BluetoothGattCallback_ConnectionFailed;

                LogService.Log(Tag, "added callbacks");

                try {
                    // ConnectGatt is run through the UI thread provider. Success is only known
                    // later, when the callback raises ConnectionSuccess.
                    BluetoothGatt = await UiThreadProvider.RunOnUiThread(() => BluetoothDevice.ConnectGatt(ContextProvider.Context, false, BluetoothGattCallback), cancellationToken);
                    await TaskTimeoutsHelper.ExecuteWithTimeout(connectionSuccessTCS.Task, connectionRetryTimeout, cancellationToken); // timeout of BluetoothGattCallback.ConnectionSuccess
                    break; // If no exceptions, break
                } catch (Exception e) {
                    LogService.LogException(Tag, e, $"Failed to connect");
                    // Closes the GATT held from this attempt so the next ConnectGatt starts from a
                    // closed connection.
                    BluetoothGatt?.Close(); // Close the failed gatt connection
                    
                    // Only the last attempt rethrows; earlier failures are logged and the loop
                    // tries again. With a count of 3, failures on attempts 0 and 1 are swallowed
                    // and a failure on attempt 2 propagates.
                    if (i == (connectionRetryCount - 1)) {
                        throw e;
                    }
                } finally {
                    BluetoothGattCallback.ConnectionSuccess -= BluetoothGattCallback_ConnectionSuccess;
                    BluetoothGattCallback.ConnectionFailed -= BluetoothGattCallback_ConnectionFailed;
                    LogService.Log(Tag, "removed callbacks");
                }
            }
        }

        protected async Task DiscoverServicesAsync(CancellationToken cancellationToken) {
            TaskCompletionSource<BluetoothGatt> serviceDiscoveredTCS = new TaskCompletionSource<BluetoothGatt>();

            EventHandler<ServicesDiscoveredEventArgs> servicesDiscoveredHandler = (s, e) => { 
                if (e.GattStatus != GattStatus.Success) serviceDiscoveredTCS.TrySetException(new BluetoothCommunicationException("GattStatus == " + e.GattStatus)); 
                else serviceDiscoveredTCS.TrySetResult(e.BluetoothGatt);
            };

            // A dropped connection ends the wait at once instead of letting it run to the 5000
            // timeout.
            EventHandler BluetoothGattCallback_ConnectionFailed = (s, e) => serviceDiscoveredTCS.TrySetException(new Exception("BluetoothGattCallback_ConnectionFailed"));

            // Each attempt can call DiscoverServices twice (once more after the refresh), so at
            // most 4 discovery requests are made.
            int discoverServicesAttempts = 2;

            for (int i = 0; i < discoverServicesAttempts; i++) {
                serviceDiscoveredTCS = new TaskCompletionSource<BluetoothGatt>();
                BluetoothGattCallback.ServicesDiscovered += servicesDiscoveredHandler;

                try {
                    BluetoothGattCallback.ConnectionFailed += BluetoothGattCallback_ConnectionFailed;
                    LogService.Log(Tag, "added callbacks");
                    
                    // Thrown inside the try, so it counts as a failed attempt: it is logged and
                    // retried once before propagating.
                    if (!BluetoothGattCallback.IsConnected) throw new Exception("BluetoothGattCallback is not connected");
                    
                    BluetoothGatt.DiscoverServices();

                    BluetoothGatt = await TaskTimeoutsHelper.ExecuteWithTimeout(serviceDiscoveredTCS.Task, 5000, cancellationToken); // timeout of BluetoothGattCallback.ServicesDiscovered

                    // Сначала в списке замеченных BluetoothGatt.Services они отсутствуют, не находятся Guids. Помогает BluetoothGatt.DiscoverServices() + Task.Delay(2000).

                    var gattDeviceService = BluetoothGatt.GetService(ServiceGUID);
                    // The service may be missing from the first discovery result, so the code
                    // waits 2000, invokes refresh, and discovers again.
                    if (gattDeviceService == null) {
                        await Task.Delay(2000, cancellationToken);

                        // Invoke the hidden refresh method
                        await UiThreadProvider.RunOnUiThread(() => { BluetoothGatt.Class.GetMethod("refresh")?.Invoke(BluetoothGatt); }, cancellationToken);
                        
                        // The first discovery already completed the previous source; the handler
                        // captures the variable, so the second ServicesDiscovered event completes
                        // this new one.
                        serviceDiscoveredTCS = new TaskCompletionSource<BluetoothGatt>();
                        BluetoothGatt.DiscoverServices();

                        BluetoothGatt = await TaskTimeoutsHelper.ExecuteWithTimeout(serviceDiscoveredTCS.Task, 5000, cancellationToken); // timeout of BluetoothGattCallback.ServicesDiscovered

                        gattDeviceService = BluetoothGatt.GetService(ServiceGUID);
                        if (gattDeviceService == null)
                            throw new BluetoothCommunicationException("gattDeviceService == null");
                    }

                    InitCharacteristics(gattDeviceService);

                    break; // If no unhandled exceptions - break
                } catch (Exception e ) {
                    LogService.LogException(Tag, e, "Failed to discover services");

                    // The bare throw rethrows the original exception on the final attempt; the
                    // first failure only gets logged.
                    if (i == (discoverServicesAttempts - 1)) throw;
                } finally {
                    BluetoothGattCallback.ServicesDiscovered -= servicesDiscoveredHandler;
                    BluetoothGattCallback.ConnectionFailed -= BluetoothGattCallback_ConnectionFailed;
                    LogService.Log(Tag, "removed callbacks");
                }
            }
        }

        /// <summary>
        /// Returns the bytes from the CharacteristicRead event. A timeout returns null rather than
        /// throwing; read failure, a dropped connection, cancellation and other errors propagate as
        /// exceptions.
        /// </summary>
        protected async Task<byte[]> ReadFromCharacteristicsAsync(BluetoothGattCharacteristic characteristic, CancellationToken cancellationToken)
        {
            TaskCompletionSource<byte[]> readTaskCompletionSource = new TaskCompletionSource<byte[]>();

            EventHandler<CharacteristicReadEventArgs> BluetoothGattCallback_CharacteristicRead = (s, e) => readTaskCompletionSource.TrySetResult(e.Data);
            EventHandler BluetoothGattCallback_CharacteristicReadFailed = (s, e) => readTaskCompletionSource.TrySetException(new Exception("BluetoothGattCallback_CharacteristicReadFailed"));
            EventHandler BluetoothGattCallback_ConnectionFailed = (s, e) => readTaskCompletionSource.TrySetException(new Exception("BluetoothGattCallback_ConnectionFailed"));

            try {
                BluetoothGattCallback.ConnectionFailed += BluetoothGattCallback_ConnectionFailed;
                BluetoothGattCallback.CharacteristicRead += BluetoothGattCallback_CharacteristicRead;
                BluetoothGattCallback.CharacteristicReadFailed += BluetoothGattCallback_CharacteristicReadFailed;
                LogService.Log(Tag, "added callbacks");

                if (!BluetoothGattCallback.IsConnected) throw new Exception("BluetoothGattCallback is not connected");

                BluetoothGatt.ReadCharacteristic(characteristic);
                
                return await TaskTimeoutsHelper.ExecuteWithTimeout(readTaskCompletionSource.Task, 5000, cancellationToken);
            } catch (OperationTimedOutException) {
                // Marks the abandoned source canceled so a late read event cannot complete it.
                readTaskCompletionSource.TrySetCanceled();
                return null;
            } finally {
                BluetoothGattCallback.ConnectionFailed -= BluetoothGattCallback_ConnectionFailed;
                BluetoothGattCallback.CharacteristicRead -= BluetoothGattCallback_CharacteristicRead;
                BluetoothGattCallback.CharacteristicReadFailed -= BluetoothGattCallback_CharacteristicReadFailed;
                LogService.Log(Tag, "removed callbacks");
            }
        }

        /// <summary>
        /// Writes the data as a sequence of chunks, waiting for each CharacteristicWrite event
        /// before sending the next. A timeout on any chunk returns false; write failure or a
        /// dropped connection throws.
        /// </summary>
        protected async Task<bool> WriteDataToCharacteristicAsync(BluetoothGattCharacteristic characteristic, byte[] data, CancellationToken cancellationToken)
        {
            TaskCompletionSource<bool> writeTaskCompletionSource = new TaskCompletionSource<bool>();

            EventHandler BluetoothGattCallback_CharacteristicWrite = (s, e) => writeTaskCompletionSource.TrySetResult(true);
            EventHandler BluetoothGattCallback_CharacteristicWriteFailed = (s, e) => writeTaskCompletionSource.TrySetException(new Exception("BluetoothGattCallback_CharacteristicWriteFailed"));
            EventHandler BluetoothGattCallback_ConnectionFailed = (s, e) => writeTaskCompletionSource.TrySetException(new Exception("BluetoothGattCallback_ConnectionFailed"));

            try {
                BluetoothGattCallback.ConnectionFailed += BluetoothGattCallback_ConnectionFailed;
                BluetoothGattCallback.CharacteristicWrite += BluetoothGattCallback_CharacteristicWrite;
                BluetoothGattCallback.CharacteristicWriteFailed += BluetoothGattCallback_CharacteristicWriteFailed;
                LogService.Log(Tag, "added callbacks");

                if (!BluetoothGattCallback.IsConnected) throw new Exception("BluetoothGattCallback is not connected");

                // The chunks come from Split(20) and are sent in order on the same characteristic.
                var dataChunks = data.Split(20);

                bool isWriteSuccessful = true;

                foreach (var dataChunk in dataChunks) {
                    var dataChunkArray = dataChunk.ToArray();
                    LogService.Log(Tag, "Writing {0}", dataChunkArray.ToHexString());

                    // The characteristic value is overwritten per chunk, so each
                    // WriteCharacteristic sends only the current chunk.
                    characteristic.SetValue(dataChunkArray);
                    BluetoothGatt.WriteCharacteristic(characteristic);

                    // Each chunk gets its own full CHUNK_WRITE_TIMEOUT; with three chunks the
                    // worst case waits three timeouts.
                    isWriteSuccessful = await TaskTimeoutsHelper.ExecuteWithTimeout(writeTaskCompletionSource.Task, CHUNK_WRITE_TIMEOUT, cancellationToken);

                    // Replaced after every chunk because the previous source is already complete;
                    // the handlers capture the variable, so the next write event completes the new
                    // source.
                    writeTaskCompletionSource = new TaskCompletionSource<bool>();

                    if (!isWriteSuccessful) break;
                }

                return isWriteSuccessful;
            } catch (OperationTimedOutException) {
                // Cancels the source the timed-out chunk was waiting on so a late write event does
                // not complete it.
                writeTaskCompletionSource.TrySetCanceled();
                return false;
            } finally {
                BluetoothGattCallback.ConnectionFailed -= BluetoothGattCallback_ConnectionFailed;
                BluetoothGattCallback.CharacteristicWrite -= BluetoothGattCallback_CharacteristicWrite;
                BluetoothGattCallback.CharacteristicWriteFailed -= BluetoothGattCallback_CharacteristicWriteFailed;
                LogService.Log(Tag, "removed callbacks");
            }
        }

        #region IDisposable members

        /// <summary>
        /// Only Dispose(true) releases the GATT and the device; the finalizer path skips them.
        /// </summary>
        public void Dispose() {
            Dispose(true);
        }

        protected virtual void Dispose(bool isDisposing) {
            if (isDisposing) {
                // Close is attempted and any error ignored, but the finally still disposes the
                // wrapper and clears the field, so a second Dispose finds null and does nothing.
                if (BluetoothGatt != null) {
                    try {
                        BluetoothGatt.Close();
                    } catch {
                        // ignored
                    } finally {
                        BluetoothGatt.Dispose();
                        BluetoothGatt = null;
                    }
                }

                // The field is cleared only when the device Dispose succeeds; on an exception it
                // keeps its reference.
                if (BluetoothDevice != null) {
                    try {
                        BluetoothDevice.Dispose();
                        BluetoothDevice = null;
                    } catch {
                        // ignored
                    }
                }
            }

            // Runs on both the Dispose and the finalizer paths.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls Dispose(false), which leaves BluetoothGatt and BluetoothDevice untouched.
        /// </summary>
        ~LEUnit() {
            Dispose(false);
        }

        #endregion
    }
}

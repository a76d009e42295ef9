/*
 * Talks to a unit over Bluetooth LE by binding GATT characteristics of one service, then serving
 * length reads, data reads and writes over them. InitAsync connects and then discovers services,
 * and InitCharacteristics picks the characteristics. It also decides whether replies arrive by
 * notification and whether writes skip the response. In notification mode, the
 * CharacteristicChanged handler assembles incoming chunks into Packet objects and queues the
 * complete ones, while GetNotificationDataAsync dequeues them and waits on
 * CharacteristicsReadMonitor, which the handler releases when a packet completes. Otherwise, data
 * and length are read directly from their characteristics.
 */
using System;
using System.Threading.Tasks;
using Android.Bluetooth;
using AndroidPhoneSpecifics.TalvatroUnits;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using AndroidPhoneSpecifics.PhoneMisc;
using Java.Util;
using GalsaNix.Utils;
using GalsaNix.Services.ServerLogs;
using System.Threading;
using System.Collections.Generic;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    public class TalvatroLEUnit : LEUnit, ITalvatroUnit
    {
        BluetoothGattCharacteristic readCharacteristic;
        BluetoothGattCharacteristic readNotificationCharacteristic;
        BluetoothGattCharacteristic readLengthCharacteristic;
        BluetoothGattCharacteristic writeCharacteristic;
        BluetoothGattCharacteristic writeWithoutCheckCharacteristic;
        /// <summary>
        /// True when replies come from the notification characteristic; set only by
        /// InitCharacteristics and read by GetLengthAsync and GetDataAsync to choose the read path.
        /// </summary>
        bool isNotification = false;
        /// <summary>
        /// Complete packets, filled by the change handler and drained by GetNotificationDataAsync
        /// in arrival order.
        /// </summary>
        Queue<Packet> packets = new Queue<Packet>();

        /// <summary>
        /// The count starts at one; a reader takes it before waiting, and the change handler hands
        /// it back when a packet is queued, which ends the reader's wait.
        /// </summary>
        readonly SemaphoreSlim CharacteristicsReadMonitor = new SemaphoreSlim(1);
        readonly SemaphoreSlim CharacteristicsChangedMonitor = new SemaphoreSlim(1);

        public TalvatroLEUnit(
            IContextProvider contextProvider,
            ILogService logService,
            GalsaNix.Services.UiThread.IUiThreadProvider uiThreadProvider,
            ITalvatroServerLogService talvatroServerLogService
        ) : base(contextProvider, logService, uiThreadProvider, talvatroServerLogService)
        {
        }

        protected override UUID ServiceGUID => UUID.FromString("4d3dc300-444d-11e2-a641-0002a5d5c51b");


        #region IUnit Implementation
        public Task<byte[]> GetLengthAsync(CancellationToken cancellationToken)
        {
            // With notifications the length characteristic is not read; a one-byte array holding 1
            // is returned at once, and the framing inside Packet carries the real size.
            if (isNotification)
                return Task.FromResult(new byte[1] { 1 });
            return ReadFromCharacteristicsAsync(readLengthCharacteristic, cancellationToken);
        }

        /// <summary>
        /// The packet being assembled from notification chunks; it is null between packets so the
        /// next chunk starts a new one.
        /// </summary>
        Packet nextPacket;
        /// <summary>
        /// True only when a no-response write characteristic exists and supports WriteNoResponse.
        /// </summary>
        bool isWriteWithoutCheck = false;

        public Task<byte[]> GetDataAsync(CancellationToken cancellationToken)
        {
            if (isNotification)
                return GetNotificationDataAsync(cancellationToken);
            return ReadFromCharacteristicsAsync(readCharacteristic, cancellationToken);
        }

        public async Task<byte[]> GetNotificationDataAsync(CancellationToken cancellationToken)
        {
            // A packet already queued is returned without touching the monitor.
            if (packets.Count > 0)
                return packets.Dequeue().data.ToArray();

            // Takes the monitor so the WaitAsync calls below block until the change handler
            // releases it after queuing a packet.
            CharacteristicsReadMonitor.Wait();

            TaskCompletionSource<byte[]> readTaskCompletionSource = new TaskCompletionSource<byte[]>();

            EventHandler<CharacteristicReadEventArgs> BluetoothGattCallback_CharacteristicRead =
                   (s, e) =>
                   {
                       readTaskCompletionSource.TrySetResult(e.Data);
                       CharacteristicsReadMonitor.Release();
                   };

            EventHandler BluetoothGattCallback_CharacteristicReadFailed =
                   (s, e) =>
                   {
                       readTaskCompletionSource.TrySetException(new Exception("BluetoothGattCallback_CharacteristicReadFailed"));
                   };

            EventHandler BluetoothGattCallback_ConnectionFailed =
                   (s, e) =>
                   {
                       readTaskCompletionSource.TrySetException(new Exception("BluetoothGattCallback_ConnectionFailed"));
                   };

            try
            {
                BluetoothGattCallback.ConnectionFailed += BluetoothGattCallback_ConnectionFailed;
                BluetoothGattCallback.CharacteristicReadFailed += BluetoothGattCallback_CharacteristicReadFailed;

                // The monitor is handed back before throwing so later reads are not left blocked.
                if (!BluetoothGattCallback.IsConnected)
                {
                    ReleaseCharacteristicsReadMonitor();
                    throw new Exception("BluetoothGattCallback is not connected");
                }

                // Waits up to five times, one second each, and stops early once a packet is
                // queued; if none arrives, about five seconds pass before falling through.
                for (int currentIteration = 0, maxIterations = 5; packets.Count == 0 && currentIteration < maxIterations; currentIteration++)
                {
                    await CharacteristicsReadMonitor.WaitAsync(1000);
                }

                // Restores the count to one whether the wait ended by a release or by timing out.
                ReleaseCharacteristicsReadMonitor();

                try
                {
                    // If no packet arrived, Dequeue on the empty queue throws, and the catch below
                    // lets the method return null.
                    return packets.Dequeue().data.ToArray();
                }
                catch (Exception e)
                {
                    e.ToString();
                }
                return null;
            }
            catch (OperationTimedOutException)
            {
                readTaskCompletionSource.TrySetCanceled();
                return null;
            }
            finally
            {
                // Handlers are detached in every outcome so later events do not reach this call's
                // completion source.
                BluetoothGattCallback.ConnectionFailed -= BluetoothGattCallback_ConnectionFailed;
                BluetoothGattCallback.CharacteristicRead -= BluetoothGattCallback_CharacteristicRead;
                BluetoothGattCallback.CharacteristicReadFailed -= BluetoothGattCallback_CharacteristicReadFailed;
            }
        }

        /// <summary>
        /// Releases the read monitor only while it is taken, so its count never rises above one.
        /// </summary>
        void ReleaseCharacteristicsReadMonitor()
        {
            if (CharacteristicsReadMonitor.CurrentCount == 0)
                CharacteristicsReadMonitor.Release();
        }

        public Task<bool> WriteDataAsync(byte[] data, CancellationToken cancellationToken)
        {
            // Uses the no-response characteristic when InitCharacteristics found one that supports
            // it, otherwise the acknowledged write characteristic.
            return WriteDataToCharacteristicAsync(isWriteWithoutCheck ? writeWithoutCheckCharacteristic : writeCharacteristic, data, cancellationToken);
        }

        public async Task InitAsync(BluetoothDevice bluetoothDevice, UnitKey keyToUse, CancellationToken cancellationToken)
        {
            BluetoothDevice = bluetoothDevice;
            // A zero in the key means unset, so three tries and a timeout of 5000 are used
            // instead.
            int connectionTryCount = keyToUse.LeConnectionRetryTimes == 0 ? 3 : keyToUse.LeConnectionRetryTimes;
            int connectionTryTimeout = keyToUse.LeConnectionRetryTimeout == 0 ? 5000 : keyToUse.LeConnectionRetryTimeout;

            // The connection must succeed before services can be discovered.
            await ConnectAsync(connectionTryCount, connectionTryTimeout, cancellationToken);
            await DiscoverServicesAsync(cancellationToken);
        }
        #endregion

        #region BluetoothGattCallback
        /// <summary>
        /// Only changes on the notification characteristic are taken; this handler is attached only
        /// after that characteristic was found, so its field is set here.
        /// </summary>
        void BluetoothGattCallback_CharacteristicChanged(object sender, BluetoothGattCharacteristic e)
        {
            if (e.Uuid.Equals(readNotificationCharacteristic.Uuid))
            {
                BluetoothGatt.ReadCharacteristic(e);
                byte[] data = e.GetValue();
                if (nextPacket == null)
                    nextPacket = new Packet();
                LogService.Log("Tag", "Data Received {0}", data.ToHexString());
                // The first chunk of a packet fixes its length, and every chunk, header included,
                // counts toward it.
                nextPacket.DataReceived(data);

                if (nextPacket.IsReady)
                {
                    packets.Enqueue(nextPacket);
                    nextPacket = null;
                    // Wakes a reader waiting in GetNotificationDataAsync.
                    ReleaseCharacteristicsReadMonitor();
                }
                else if (nextPacket.length.HasValue && nextPacket.data.Count > nextPacket.length.Value)
                {
                    LogService.Log("Tag", "Dropping packet: received {0} bytes, expected {1}", nextPacket.data.Count, nextPacket.length.Value);
                    nextPacket = null;
                }
            }

        }
        #endregion

        #region GattServices
        protected override void InitCharacteristics(BluetoothGattService gattDeviceService)
        {
            try
            {
                writeCharacteristic = gattDeviceService.GetCharacteristic(UUID.FromString("f6431c20-444d-11e2-990d-0002a5d5c51b"));
                readCharacteristic = gattDeviceService.GetCharacteristic(UUID.FromString("e504be00-444d-11e2-9280-0002a5d5c51b"));
                readLengthCharacteristic = gattDeviceService.GetCharacteristic(UUID.FromString("c3d46120-4a9e-11e2-bdf2-0002a5d5c51b"));
                // Assumed true, then cleared if the notification characteristic is missing or
                // setup throws; when it is found, the flag stays true only if both setting the
                // value and writing the descriptor return true.
                isNotification = true;
                try
                {
                    readNotificationCharacteristic = gattDeviceService.GetCharacteristic(UUID.FromString("f48b6658-7125-11e7-8cf7-a6006ad3dba0"));

                    if (readNotificationCharacteristic != null)
                    {
                        BluetoothGatt.SetCharacteristicNotification(readNotificationCharacteristic, true);
                        // Writing the enable-notification value to this standard client
                        // configuration descriptor is what makes the device send notifications.
                        BluetoothGattDescriptor descriptor = readNotificationCharacteristic.GetDescriptor(UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
                        byte[] x = new byte[BluetoothGattDescriptor.EnableNotificationValue.Count];
                        BluetoothGattDescriptor.EnableNotificationValue.CopyTo(x, 0);
                        isNotification = descriptor.SetValue(x) && BluetoothGatt.WriteDescriptor(descriptor);
                        // The handler is attached once the characteristic exists, even if the
                        // descriptor write returned false.
                        BluetoothGattCallback.CharacteristicChanged += BluetoothGattCallback_CharacteristicChanged;
                    }
                    else
                    {
                        isNotification = false;
                    }
                }
                catch (Exception)
                {
                    isNotification = false;
                }

                // Same pattern: assumed true, then cleared when the characteristic is absent,
                // lacks WriteNoResponse, or its lookup throws.
                isWriteWithoutCheck = true;
                try
                {
                    writeWithoutCheckCharacteristic = gattDeviceService.GetCharacteristic(UUID.FromString("f48b6d10-7125-11e7-8cf7-a6006ad3dba0"));
                    if (writeWithoutCheckCharacteristic != null && writeWithoutCheckCharacteristic.Properties.HasFlag(GattProperty.WriteNoResponse))
                        writeWithoutCheckCharacteristic.WriteType = GattWriteType.NoResponse;
                    else
                        isWriteWithoutCheck = false;
                }
                catch(Exception)
                {
                    isWriteWithoutCheck = false;
                }
            }
            catch (Exception e)
            {
                // Failures in looking up the required characteristics are wrapped here; failures
                // in the optional ones were already handled above.
                throw new BluetoothCommunicationException("Could not read BluetoothLEDevice Characteristics", e);
            }

            // The write and read characteristics are required; the length and optional
            // characteristics may be null.
            if (writeCharacteristic == null || readCharacteristic == null)
                throw new BluetoothCommunicationException("One of Characteristic is null", null);
        }
        #endregion
    }

    /// <summary>
    /// Reassembles one framed message from notification chunks. Bytes 2 and 3 of the first chunk
    /// give the total length, high byte first, on a little-endian platform. For example, a first
    /// chunk starting 00 00 00 14 sets length 20, and the packet is ready once 20 bytes, header
    /// included, are collected.
    /// </summary>
    class Packet
    {
        public short? length;

        public List<byte> data;

        public void DataReceived(byte[] arrayData)
        {
            if (arrayData == null)
                return;

            if (!length.HasValue)
            {
                // A first chunk shorter than four bytes holds no full length field and is ignored.
                if (arrayData.Length < 4)
                    return;

                var bytes = new byte[] { arrayData[3], arrayData[2] };
                length = BitConverter.ToInt16(bytes, 0);
                data = new List<byte>();
            }

            // The whole chunk is kept, including the four header bytes of the first one.
            data.AddRange(arrayData);
        }

        public bool IsReady => length.HasValue && data.Count == length.Value;


        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is Packet))
                return false;
            Packet other = (Packet)obj;
            // List equality here is by reference, so two packets are equal only when they share
            // the same data list.
            return ReferenceEquals(other.data, data) || (data?.Equals(other.data) ?? false);
        }

        public override int GetHashCode()
        {
            var hashCode = -1799781118;
            hashCode = hashCode * -1521134295 + EqualityComparer<short?>.Default.GetHashCode(length);
            hashCode = hashCode * -1521134295 + EqualityComparer<List<byte>>.Default.GetHashCode(data);
            return hashCode;
        }
    }
}

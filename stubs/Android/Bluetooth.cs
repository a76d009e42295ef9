// Stand-in for the Android host: the phone's Bluetooth (adapter on/off with its broadcast, legacy LE scan,
// GATT client, classic discovery, RFCOMM sockets, bonds). It reaches the peers registered in BluetoothAir,
// which stand-in units use to take part: advertise, answer GATT operations, notify, accept an RFCOMM link.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Java.Util;

namespace Android.Bluetooth
{
    public enum State
    {
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13,
    }

    public enum GattStatus
    {
        Success = 0,
        ReadNotPermitted = 2,
        WriteNotPermitted = 3,
        Failure = 257,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connected = 2,
    }

    [Flags]
    public enum GattProperty
    {
        Read = 2,
        WriteNoResponse = 4,
        Write = 8,
        Notify = 16,
    }

    public enum GattWriteType
    {
        NoResponse = 1,
        Default = 2,
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";

        /// <summary>Classic inquiry is shortened from the radio's 12 s.</summary>
        const int InquiryMilliseconds = 2000;
        const int LeScanRoundMilliseconds = 250;

        static readonly Regex AddressPattern = new Regex("^[0-9A-F]{2}(:[0-9A-F]{2}){5}$");

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        readonly Dictionary<ILeScanCallback, CancellationTokenSource> leScans = new Dictionary<ILeScanCallback, CancellationTokenSource>();
        internal readonly HashSet<string> Bonded = new HashSet<string>();
        CancellationTokenSource discovery;
        volatile bool enabled = true;

        BluetoothAdapter()
        {
        }

        public interface ILeScanCallback : Android.Runtime.IJavaObject
        {
            void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord);
        }

        public bool IsEnabled => enabled;

        /// <summary>What Android gives apps for the phone's own address.</summary>
        public string Address => "02:00:00:00:00:00";

        public bool IsDiscovering => discovery != null;

        public bool Enable() => Switch(true);

        public bool Disable() => Switch(false);

        /// <summary>
        /// In this stub the switch finishes inside the call, with TurningOn then On (or TurningOff
        /// then Off) queued back to back. On Android, Enable and Disable only start the change, and
        /// the final state is broadcast later.
        /// </summary>
        bool Switch(bool on)
        {
            lock (this)
            {
                if (enabled == on)
                    return true;
                BroadcastState(on ? State.TurningOn : State.TurningOff);
                if (!on)
                {
                    CancelDiscovery();
                    lock (leScans)
                    {
                        foreach (var scan in leScans.Values)
                            scan.Cancel();
                        leScans.Clear();
                    }
                }
                enabled = on;
                BroadcastState(on ? State.On : State.Off);
                return true;
            }
        }

        static void BroadcastState(State state) => Context.Broadcast(new Intent(ActionStateChanged).PutExtra(ExtraState, (int)state));

        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (address == null || !AddressPattern.IsMatch(address))
                throw new ArgumentException(address + " is not a valid Bluetooth address");
            return new BluetoothDevice(address);
        }

        /// <summary>Reports every advertising peer in range each round, until stopped.</summary>
        public bool StartLeScan(ILeScanCallback callback)
        {
            var cts = new CancellationTokenSource();
            lock (leScans)
            {
                if (!enabled || leScans.ContainsKey(callback))
                    return false;
                leScans[callback] = cts;
            }
            Task.Run(async () =>
            {
                while (!cts.IsCancellationRequested)
                {
                    foreach (var peer in BluetoothAir.Peers)
                    {
                        var record = peer.ScanRecord;
                        if (record != null && !cts.IsCancellationRequested)
                            callback.OnLeScan(new BluetoothDevice(peer.Address), peer.Rssi, (byte[])record.Clone());
                    }
                    await Task.Delay(LeScanRoundMilliseconds, cts.Token).ContinueWith(_ => { });
                }
            });
            return true;
        }

        public void StopLeScan(ILeScanCallback callback)
        {
            lock (leScans)
            {
                if (leScans.Remove(callback, out var cts))
                    cts.Cancel();
            }
        }

        /// <summary>One inquiry: ActionFound for each discoverable peer, then ActionDiscoveryFinished.</summary>
        public bool StartDiscovery()
        {
            if (!enabled)
                return false;
            CancelDiscovery();
            var cts = discovery = new CancellationTokenSource();
            Task.Run(async () =>
            {
                foreach (var peer in BluetoothAir.Peers.Where(p => p.ClassicDiscoverable))
                {
                    await Task.Delay(100, cts.Token).ContinueWith(_ => { });
                    if (cts.IsCancellationRequested)
                        return;
                    Context.Broadcast(new Intent(BluetoothDevice.ActionFound)
                        .PutExtra(BluetoothDevice.ExtraDevice, new BluetoothDevice(peer.Address))
                        .PutExtra(BluetoothDevice.ExtraRssi, (short)peer.Rssi));
                }
                await Task.Delay(InquiryMilliseconds, cts.Token).ContinueWith(_ => { });
                if (Interlocked.CompareExchange(ref discovery, null, cts) == cts)
                    Context.Broadcast(new Intent(ActionDiscoveryFinished));
            });
            return true;
        }

        public bool CancelDiscovery()
        {
            var cts = Interlocked.Exchange(ref discovery, null);
            if (cts == null)
                return true;
            cts.Cancel();
            Context.Broadcast(new Intent(ActionDiscoveryFinished));
            return true;
        }
    }

    public sealed class BluetoothDevice : Java.Lang.Object, Android.OS.IParcelable
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        public const string ExtraRssi = "android.bluetooth.device.extra.RSSI";

        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Address { get; }

        /// <summary>
        /// context and autoConnect are ignored, and one connection attempt is queued at once. On
        /// Android, autoConnect set to true waits until the device becomes available.
        /// </summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(this, callback);
            gatt.Connect();
            return gatt;
        }

        /// <summary>
        /// The UUID is ignored, so any peer that accepts RFCOMM takes the link. Android looks up
        /// that service record on the device and fails the connect if it is absent.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(UUID uuid) => new BluetoothSocket(this);

        /// <summary>Hidden in Android (reached through reflection as "removeBond"): forgets the pairing.</summary>
        bool RemoveBond()
        {
            lock (BluetoothAdapter.DefaultAdapter.Bonded)
                return BluetoothAdapter.DefaultAdapter.Bonded.Remove(Address);
        }

        public override bool Equals(object obj) => obj is BluetoothDevice other && other.Address == Address;

        public override int GetHashCode() => Address.GetHashCode();
    }

    /// <summary>An RFCOMM link to a peer; one duplex stream serves as input and output, closing it closes the link.</summary>
    public sealed class BluetoothSocket : Java.Lang.Object
    {
        readonly BluetoothDevice device;

        internal BluetoothSocket(BluetoothDevice device)
        {
            this.device = device;
        }

        public bool IsConnected { get; private set; }
        public Stream InputStream { get; private set; }
        public Stream OutputStream { get; private set; }

        /// <summary>
        /// Connect bonds the device silently by adding its address to Bonded. On Android, a secure
        /// RFCOMM connect to an unbonded device first starts pairing.
        /// </summary>
        public void Connect()
        {
            var peer = BluetoothAir.Find(device.Address);
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled || peer == null || !peer.AcceptsRfcomm)
                throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
            RfcommStream.Pair(out var phoneSide, out var peerSide);
            lock (BluetoothAdapter.DefaultAdapter.Bonded)
                BluetoothAdapter.DefaultAdapter.Bonded.Add(device.Address);
            Task.Factory.StartNew(() => peer.OnRfcommConnected(peerSide), TaskCreationOptions.LongRunning);
            InputStream = OutputStream = phoneSide;
            IsConnected = true;
        }

        public void Close()
        {
            IsConnected = false;
            InputStream?.Dispose();
        }
    }

    /// <summary>One end of an in-memory duplex link: reads block until the other end writes or either end closes.</summary>
    sealed class RfcommStream : Stream
    {
        readonly Queue<byte> incoming = new Queue<byte>();
        RfcommStream remote;
        volatile bool closed;

        internal static void Pair(out RfcommStream a, out RfcommStream b)
        {
            a = new RfcommStream();
            b = new RfcommStream();
            a.remote = b;
            b.remote = a;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            lock (incoming)
            {
                while (incoming.Count == 0 && !closed && !remote.closed)
                    Monitor.Wait(incoming);
                if (closed)
                    throw new IOException("Socket closed");
                var n = 0;
                while (n < count && incoming.Count > 0)
                    buffer[offset + n++] = incoming.Dequeue();
                return n;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (closed || remote.closed)
                throw new IOException("Broken pipe");
            lock (remote.incoming)
            {
                for (var i = 0; i < count; i++)
                    remote.incoming.Enqueue(buffer[offset + i]);
                Monitor.PulseAll(remote.incoming);
            }
        }

        protected override void Dispose(bool disposing)
        {
            closed = true;
            foreach (var end in new[] { this, remote })
                lock (end.incoming)
                    Monitor.PulseAll(end.incoming);
            base.Dispose(disposing);
        }

        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override void Flush() { }
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        protected BluetoothGattCallback()
        {
        }

        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
    }

    /// <summary>GATT client link to a peer. Operations and the peer's notifications run one at a time, in order,
    /// off the caller's thread, each ending in its callback; after Close no callback comes.</summary>
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        readonly BluetoothDevice device;
        readonly BluetoothGattCallback callback;
        readonly object sync = new object();
        Task queue = Task.CompletedTask;
        List<BluetoothGattService> services = new List<BluetoothGattService>();
        volatile bool connected, closed;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            this.device = device;
            this.callback = callback;
        }

        internal BluetoothPeer Peer { get; private set; }

        /// <summary>The time a request takes over the air (Android's usual connection interval).</summary>
        const int ConnectionIntervalMilliseconds = 30;

        /// <summary>
        /// Operations queue here, so a second request made before the first one's callback still
        /// returns true. Android allows one outstanding GATT operation and returns false for a
        /// request made while one is pending.
        /// </summary>
        void Enqueue(Action operation)
        {
            lock (sync)
                queue = queue.ContinueWith(_ =>
                {
                    if (closed)
                        return;
                    try
                    {
                        operation();
                    }
                    catch (Exception e)
                    {
                        Android.Util.Log.Error("BluetoothGatt", e.ToString());
                    }
                }, TaskScheduler.Default);
        }

        internal void Connect() => Enqueue(() =>
        {
            var peer = BluetoothAir.Find(device.Address);
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled || peer?.GattServices == null)
            {
                callback.OnConnectionStateChange(this, GattStatus.Failure, ProfileState.Disconnected);
                return;
            }
            Peer = peer;
            connected = true;
            BluetoothAir.Link(this);
            peer.OnGattConnected();
            callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected);
        });

        public bool DiscoverServices()
        {
            if (!connected)
                return false;
            Enqueue(() =>
            {
                services = Peer.GattServices.Select(s => new BluetoothGattService(s)).ToList();
                callback.OnServicesDiscovered(this, GattStatus.Success);
            });
            return true;
        }

        public BluetoothGattService GetService(UUID uuid) => services.FirstOrDefault(s => s.Uuid.Equals(uuid));

        /// <summary>Hidden in Android (reached through reflection as "refresh"): drops the cached services.</summary>
        bool Refresh()
        {
            services = new List<BluetoothGattService>();
            return true;
        }

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (!connected)
                return false;
            Enqueue(() =>
            {
                var read = characteristic.Definition.Read;
                if (read != null)
                    characteristic.SetValue(read());
                callback.OnCharacteristicRead(this, characteristic, read != null ? GattStatus.Success : GattStatus.ReadNotPermitted);
            });
            return true;
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (!connected)
                return false;
            var value = characteristic.GetValue();
            Enqueue(() =>
            {
                var write = characteristic.Definition.Write;
                write?.Invoke(value);
                callback.OnCharacteristicWrite(this, characteristic, write != null ? GattStatus.Success : GattStatus.WriteNotPermitted);
            });
            return true;
        }

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            characteristic.NotifyLocally = enable;
            return true;
        }

        /// <summary>
        /// A write of the client configuration descriptor subscribes to (or leaves) the characteristic's notifications;
        /// the write reaches the peer a connection interval later, as over the air.
        /// </summary>
        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            if (!connected)
                return false;
            var value = descriptor.GetValue();
            Enqueue(() =>
            {
                Thread.Sleep(ConnectionIntervalMilliseconds);
                var subscribe = value != null && value.Length > 0 && (value[0] & 1) != 0;
                descriptor.Characteristic.Subscribed = subscribe;
                callback.OnDescriptorWrite(this, descriptor, GattStatus.Success);
                if (subscribe)
                    Peer.OnNotificationsEnabled(descriptor.Characteristic.Definition.Uuid);
            });
            return true;
        }

        internal void Deliver(string characteristicUuid, byte[] value) => Enqueue(() =>
        {
            var uuid = UUID.FromString(characteristicUuid);
            var characteristic = services.SelectMany(s => s.Characteristics).FirstOrDefault(c => c.Uuid.Equals(uuid));
            if (characteristic == null || !characteristic.Subscribed || !characteristic.NotifyLocally)
                return;
            characteristic.SetValue(value);
            callback.OnCharacteristicChanged(this, characteristic);
        });

        public void Close()
        {
            if (closed)
                return;
            closed = true;
            if (connected)
            {
                connected = false;
                if (BluetoothAir.Unlink(this))
                    Peer.OnGattDisconnected();
            }
        }
    }

    public class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(PeerGattService definition)
        {
            Uuid = UUID.FromString(definition.Uuid);
            Characteristics = definition.Characteristics.Select(c => new BluetoothGattCharacteristic(c)).ToList();
        }

        public UUID Uuid { get; }

        public IList<BluetoothGattCharacteristic> Characteristics { get; }

        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => Characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        const string ClientConfigurationUuid = "00002902-0000-1000-8000-00805f9b34fb";

        readonly BluetoothGattDescriptor clientConfiguration;
        byte[] value;

        internal BluetoothGattCharacteristic(PeerGattCharacteristic definition)
        {
            Definition = definition;
            Uuid = UUID.FromString(definition.Uuid);
            Properties = definition.Properties;
            // With both Write and WriteNoResponse set, this picks Default. Android's own
            // characteristic starts as NoResponse whenever WriteNoResponse is among its
            // properties.
            WriteType = Properties.HasFlag(GattProperty.Write) || !Properties.HasFlag(GattProperty.WriteNoResponse) ? GattWriteType.Default : GattWriteType.NoResponse;
            if (Properties.HasFlag(GattProperty.Notify))
                clientConfiguration = new BluetoothGattDescriptor(this, UUID.FromString(ClientConfigurationUuid));
        }

        internal PeerGattCharacteristic Definition { get; }
        internal volatile bool NotifyLocally, Subscribed;

        public UUID Uuid { get; }
        public GattProperty Properties { get; }
        public GattWriteType WriteType { get; set; }

        public byte[] GetValue() => (byte[])value?.Clone();

        public bool SetValue(byte[] value)
        {
            this.value = (byte[])value?.Clone();
            return true;
        }

        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => clientConfiguration != null && clientConfiguration.Uuid.Equals(uuid) ? clientConfiguration : null;
    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        byte[] value;

        internal BluetoothGattDescriptor(BluetoothGattCharacteristic characteristic, UUID uuid)
        {
            Characteristic = characteristic;
            Uuid = uuid;
        }

        public static IList<byte> EnableNotificationValue => new byte[] { 0x01, 0x00 };

        public BluetoothGattCharacteristic Characteristic { get; }
        public UUID Uuid { get; }

        public byte[] GetValue() => (byte[])value?.Clone();

        public bool SetValue(byte[] value)
        {
            this.value = (byte[])value?.Clone();
            return true;
        }
    }
}

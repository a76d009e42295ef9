// Stand-in for the Android host: the radio space around the phone. Stand-in units register a BluetoothPeer
// here; the phone's BluetoothAdapter, BluetoothGatt and BluetoothSocket reach only what is registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Bluetooth
{
    public static class BluetoothAir
    {
        static readonly List<BluetoothPeer> peers = new List<BluetoothPeer>();
        static readonly List<BluetoothGatt> links = new List<BluetoothGatt>();

        /// <summary>Puts the peer in range; one with the same address is replaced.</summary>
        public static void Register(BluetoothPeer peer)
        {
            lock (peers)
            {
                peers.RemoveAll(p => p.Address == peer.Address);
                peers.Add(peer);
            }
        }

        public static void Unregister(BluetoothPeer peer)
        {
            lock (peers)
                peers.Remove(peer);
        }

        internal static BluetoothPeer[] Peers
        {
            get { lock (peers) return peers.ToArray(); }
        }

        internal static BluetoothPeer Find(string address)
        {
            lock (peers)
                return peers.FirstOrDefault(p => string.Equals(p.Address, address, StringComparison.OrdinalIgnoreCase));
        }

        internal static void Link(BluetoothGatt gatt)
        {
            lock (links)
                links.Add(gatt);
        }

        /// <summary>Returns whether that was the peer's last connection.</summary>
        internal static bool Unlink(BluetoothGatt gatt)
        {
            lock (links)
            {
                links.Remove(gatt);
                return links.All(l => l.Peer != gatt.Peer);
            }
        }

        internal static void Notify(BluetoothPeer peer, string characteristicUuid, byte[] value)
        {
            BluetoothGatt[] targets;
            lock (links)
                targets = links.Where(l => l.Peer == peer).ToArray();
            foreach (var gatt in targets)
                gatt.Deliver(characteristicUuid, (byte[])value.Clone());
        }
    }

    /// <summary>A device in range, as the phone sees it. A stand-in unit derives from it and overrides what it offers.</summary>
    public abstract class BluetoothPeer
    {
        protected BluetoothPeer(string address)
        {
            Address = address.ToUpperInvariant();
        }

        /// <summary>"AA:BB:CC:DD:EE:FF".</summary>
        public string Address { get; }

        public virtual int Rssi => -60;

        /// <summary>The LE advertisement (AD structures) reported by LE scans; null: not advertising.</summary>
        public virtual byte[] ScanRecord => null;

        /// <summary>Found by classic inquiry.</summary>
        public virtual bool ClassicDiscoverable => false;

        /// <summary>GATT services offered to an LE connection; null: not connectable over LE.</summary>
        public virtual IList<PeerGattService> GattServices => null;

        /// <summary>Accepts RFCOMM connections.</summary>
        public virtual bool AcceptsRfcomm => false;

        protected internal virtual void OnGattConnected() { }

        /// <summary>The last phone connection over LE ended (a later one's session is not ended by an earlier one's close).</summary>
        protected internal virtual void OnGattDisconnected() { }

        /// <summary>The phone wrote the client configuration descriptor of this characteristic to enable notifications.</summary>
        protected internal virtual void OnNotificationsEnabled(string characteristicUuid) { }

        /// <summary>Runs on its own thread per RFCOMM connection; the stream is duplex, reads block, end of stream (0) when the phone closes.</summary>
        protected internal virtual void OnRfcommConnected(Stream stream) { }

        /// <summary>Sends a notification of the characteristic to every connected phone that subscribed to it.</summary>
        protected void Notify(string characteristicUuid, byte[] value) => BluetoothAir.Notify(this, characteristicUuid, value);
    }

    public sealed class PeerGattService
    {
        public PeerGattService(string uuid, params PeerGattCharacteristic[] characteristics)
        {
            Uuid = uuid;
            Characteristics = characteristics;
        }

        public string Uuid { get; }
        public IList<PeerGattCharacteristic> Characteristics { get; }
    }

    /// <summary>A characteristic the peer offers: reads call Read for the value, writes (with or without response) hand the bytes to Write.
    /// With GattProperty.Notify it gets the client configuration descriptor.</summary>
    public sealed class PeerGattCharacteristic
    {
        public PeerGattCharacteristic(string uuid, GattProperty properties, Func<byte[]> read = null, Action<byte[]> write = null)
        {
            Uuid = uuid;
            Properties = properties;
            Read = read;
            Write = write;
        }

        public string Uuid { get; }
        public GattProperty Properties { get; }
        public Func<byte[]> Read { get; }
        public Action<byte[]> Write { get; }
    }
}

// Stand-in for a door unit's radio: registers the unit in the Android stand-in's air (BluetoothAir) as a peer that
// advertises over LE (modes LE and DUAL) with a manufacturer structure at offset 0 of its scan record, is found by
// classic inquiry (modes CLASSIC and DUAL), offers the unit's GATT service (writes reassembled by the message
// length, one message per notification) and the Nordic DFU service, and takes RFCOMM connections.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Bluetooth;
using GalsaNix.Services.Keys;
using GalsaNix.Utils;

namespace TalvatroUnits
{
    public class UnitPeer : BluetoothPeer
    {
        public const string Service = "4d3dc300-444d-11e2-a641-0002a5d5c51b", WriteUuid = "f6431c20-444d-11e2-990d-0002a5d5c51b",
            ReadUuid = "e504be00-444d-11e2-9280-0002a5d5c51b", LengthUuid = "c3d46120-4a9e-11e2-bdf2-0002a5d5c51b",
            NotifyUuid = "f48b6658-7125-11e7-8cf7-a6006ad3dba0", WriteNoResponseUuid = "f48b6d10-7125-11e7-8cf7-a6006ad3dba0",
            DfuService = "00001530-1212-efde-1523-785feabcd123", DfuControlPoint = "00001531-1212-efde-1523-785feabcd123",
            DfuPacket = "00001532-1212-efde-1523-785feabcd123";

        readonly Queue<byte[]> unread = new Queue<byte[]>();
        readonly IList<PeerGattService> services;
        UnitLink link;
        UnitDfu dfu;
        bool notifying;

        public UnitPeer(StandInUnit unit)
            : base(string.Join(":", Enumerable.Range(0, 6).Select(i => unit.BluetoothAddress.Substring(i * 2, 2))))
        {
            Unit = unit;
            services = new[]
            {
                new PeerGattService(Service,
                    new PeerGattCharacteristic(WriteUuid, GattProperty.Write, write: bytes => link?.Write(bytes)),
                    new PeerGattCharacteristic(WriteNoResponseUuid, GattProperty.WriteNoResponse, write: bytes => link?.Write(bytes)),
                    new PeerGattCharacteristic(ReadUuid, GattProperty.Read, () => { lock (unread) return unread.Count > 0 ? unread.Dequeue() : new byte[0]; }),
                    new PeerGattCharacteristic(LengthUuid, GattProperty.Read, () => { lock (unread) return ((short)(unread.Count > 0 ? unread.Peek().Length : 0)).GetBytes(); }),
                    new PeerGattCharacteristic(NotifyUuid, GattProperty.Notify | GattProperty.Read, () => new byte[0])),
                new PeerGattService(DfuService,
                    new PeerGattCharacteristic(DfuControlPoint, GattProperty.Write | GattProperty.Notify, write: bytes => dfu?.WriteControlPoint(bytes)),
                    new PeerGattCharacteristic(DfuPacket, GattProperty.WriteNoResponse, write: bytes => dfu?.WritePacket(bytes)))
            };
        }

        public StandInUnit Unit { get; }

        /// <summary>Puts every unit of the data file in range.</summary>
        public static UnitPeer[] RegisterAll(string dataFile)
        {
            var peers = UnitsFile.Load(dataFile).Select(unit => new UnitPeer(unit)).ToArray();
            foreach (var peer in peers)
                BluetoothAir.Register(peer);
            return peers;
        }

        bool Advertises => Unit.BtMode != BtMode.CLASSIC;

        // [length][0xFF][company id 0xFFFF][kind 1][hardware type][software major, minor][TX][id int32, battery int16, open, locked]
        public override byte[] ScanRecord => !Advertises ? null : Utilities.CombineByteArrays(
            new byte[] { 16, 0xFF, 0xFF, 0xFF, 1, (byte)Unit.HardwareType, (byte)Unit.SoftwareVersion.Major, (byte)Unit.SoftwareVersion.Minor, (byte)Unit.TxPowerBle },
            Unit.Id.GetBytes(), ((short)Unit.BatteryVoltage).GetBytes(), new[] { (byte)(Unit.IsOpen ? 1 : 0), (byte)(Unit.IsLocked ? 1 : 0) });

        public override bool ClassicDiscoverable => Unit.BtMode != BtMode.LE;

        public override IList<PeerGattService> GattServices => Advertises ? services : null;

        public override bool AcceptsRfcomm => true;

        protected override void OnGattConnected()
        {
            lock (unread)
            {
                unread.Clear();
                notifying = false;
            }
            dfu = new UnitDfu(Unit, value => Notify(DfuControlPoint, value));
            link = new UnitLink(Unit, Send);
            link.Start();
        }

        protected override void OnGattDisconnected()
        {
            link = null;
            dfu = null;
        }

        // Messages wait for a read until the phone subscribes to the notifications; then each goes as one notification.
        protected override void OnNotificationsEnabled(string characteristicUuid)
        {
            if (characteristicUuid != NotifyUuid)
                return;
            byte[][] waiting;
            lock (unread)
            {
                notifying = true;
                waiting = unread.ToArray();
                unread.Clear();
            }
            foreach (var message in waiting)
                Notify(NotifyUuid, message);
        }

        void Send(byte[] message)
        {
            lock (unread)
            {
                if (!notifying)
                {
                    unread.Enqueue(message);
                    return;
                }
            }
            Notify(NotifyUuid, message);
        }

        protected override void OnRfcommConnected(Stream stream)
        {
            var rfcomm = new UnitLink(Unit, message => { try { stream.Write(message, 0, message.Length); } catch (IOException) { } });
            rfcomm.Closed += (sender, e) => stream.Dispose();
            rfcomm.Start();
            var buffer = new byte[512];
            try
            {
                int count;
                while (!rfcomm.IsClosed && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    rfcomm.Write(buffer.Take(count).ToArray());
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}

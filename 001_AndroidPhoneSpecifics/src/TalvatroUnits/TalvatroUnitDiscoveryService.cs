/*
 * Finds nearby units by running either a Bluetooth LE scan or a classic scan, chosen by
 * BluetoothProtocolType, and starts or stops it when the base class reports a change in
 * CanDiscover. Each scan result must pass the base ShouldProceed filter before AddBluetoothDevice
 * records it. LE results carry the raw advertisement, while classic results carry none.
 * ParceAdvertisementData pulls a signal value, an identifier and the raw manufacturer-specific
 * structure out of an LE advertisement.
 */
using System.Linq;
using System;
using Android.Bluetooth;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Keys;
using GalsaNix.TalvatroUnitProtocol;
using Tuple = System.Tuple;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    internal class TalvatroUnitDiscoveryService : TalvatroUnitDiscoveryBaseService
    {
        readonly BluetoothAdapter BluetoothAdapter;
        readonly BluetoothAdapterLeScanCallback BluetoothAdapterLeScanCallback;
        readonly ClassicScannerExtended ClassicScanner;
        readonly IContextProvider ContextProvider;
        public TalvatroUnitDiscoveryService(ILogService logService, IBluetoothManager bluetoothManager, IContextProvider contextProvider) : base(logService, bluetoothManager)
        {
            // ContextProvider must be set before SupportsLEMode is read just below, since that
            // check uses the context.
            ContextProvider = contextProvider;
            BluetoothAdapter = BluetoothAdapter.DefaultAdapter;

            // The LE callback exists only on devices with LE support, so the LE branch of
            // OnCanDiscoverChanged relies on its support check throwing first.
            if (SupportsLEMode)
                BluetoothAdapterLeScanCallback = new BluetoothAdapterLeScanCallback();

            if (SupportsClassicMode)
                ClassicScanner = new ClassicScannerExtended(ContextProvider.Context, BluetoothAdapter);
        }

        public override bool SupportsClassicMode => true;

        /// <summary>
        /// Requires API level 18 (JellyBeanMr2) or later and the BLE system feature.
        /// </summary>
        public override bool SupportsLEMode => Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.JellyBeanMr2 && ContextProvider.Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureBluetoothLe);
        
        /// <summary>
        /// Keys marked Both or LE are looked for over LE; keys marked Classic over Classic. Any
        /// other mode throws NotSupportedException.
        /// </summary>
        public override BluetoothProtocolType PreferedProtocolTypeForKey(UnitKey key)
        {
            switch (key.Mode)
            {
                case BtMode.DUAL:
                case BtMode.LE:
                    return BluetoothProtocolType.LE;
                case BtMode.CLASSIC:
                    return BluetoothProtocolType.Classic;
                default:
                    throw new NotSupportedException();
            }
        }

        protected override void OnCanDiscoverChanged()
        {
            switch (BluetoothProtocolType)
            {
                case BluetoothProtocolType.Classic:
                    {
                        if (!SupportsClassicMode)
                            throw new BluetoothProtocolNotSupportedException();

                        // Attaching before starting and stopping before detaching keeps the
                        // handler in place for the whole scan; the LE branch follows the same
                        // order.
                        if (CanDiscover)
                        {
                            ClassicScanner.ClassicScan += BluetoothAdapterClassicScanCallback_ClassicScan;
                            ClassicScanner.StartScan();
                        }
                        else
                        {
                            ClassicScanner.StopScan();
                            ClassicScanner.ClassicScan -= BluetoothAdapterClassicScanCallback_ClassicScan;
                        }
                    }
                    break;
                case BluetoothProtocolType.LE:
                    {
                        if (!SupportsLEMode)
                            throw new BluetoothProtocolNotSupportedException();

                        if (CanDiscover)
                        {
                            BluetoothAdapterLeScanCallback.LeScan += BluetoothAdapterLeScanCallback_LeScan;
                            BluetoothAdapter.StartLeScan(BluetoothAdapterLeScanCallback);
                        }
                        else
                        {
                            BluetoothAdapter.StopLeScan(BluetoothAdapterLeScanCallback);
                            BluetoothAdapterLeScanCallback.LeScan -= BluetoothAdapterLeScanCallback_LeScan;
                        }
                    }
                    break;
            }
        }

        void BluetoothAdapterLeScanCallback_LeScan(object sender, ScanEventArgs e)
        {
            if (!ShouldProceed(e.BluetoothDeviceAddress))
                return;
            AddBluetoothDevice(e.BluetoothDeviceAddress, e.SignalStrength, e.Data);
        }

        void BluetoothAdapterClassicScanCallback_ClassicScan(object sender, ScanEventArgs e)
        {
            if (!ShouldProceed(e.BluetoothDeviceAddress))
                return;
            AddBluetoothDevice(e.BluetoothDeviceAddress, e.SignalStrength, null);
        }

        /// <summary>
        /// Walks the advertisement as a chain of structures, each a length byte followed by that
        /// many bytes starting with a type byte. Only type 0xFF, manufacturer-specific data, is
        /// parsed, and other types are skipped by their length plus one. A zero length byte or the
        /// end of the record stops the walk. For example, in 03 03 AA BB 0C FF the first structure
        /// is skipped, and index 4 starts a 13-byte manufacturer structure.
        /// </summary>
        protected override Tuple<int?, byte[], byte[]> ParceAdvertisementData(byte[] scanRecord)
        {
            int? Rssi = null;
            byte[] IBeaconUUID = null;
            byte[] deviceID = null;

            if (scanRecord != null)
            {
                try
                {
                    int startByte = 0;
                    while (startByte < scanRecord.Length && scanRecord[startByte] > 0)
                    {
                        int AdvertDataLength = scanRecord[startByte];
                        int offset = 1;
                        if (scanRecord[startByte + offset] != 0xFF)
                        {
                            startByte = startByte + AdvertDataLength + 1;
                            continue;
                        }

                        // The whole structure, length byte included, becomes the device
                        // identifier; with several manufacturer structures, the last one wins.
                        deviceID = scanRecord.Skip(startByte).Take(AdvertDataLength + 1).ToArray();
                        offset++;

                        // These two bytes are read past but not otherwise used.
                        byte managerSpecificDataLength = scanRecord[startByte + offset];
                        byte managerSpecificData = scanRecord[startByte + offset + 1];
                        offset += 2;

                        byte advertisementPacket = scanRecord[startByte + offset];

                        // For packet type 1 or 2, the byte four places further on is read as a
                        // signed signal value, and the eight bytes after it as the beacon
                        // identifier; for a structure at 0, the type sits at 4, the signal at 8
                        // and the identifier at 9 to 16.
                        if (advertisementPacket == 0x01 || advertisementPacket == 0x02)
                        {
                            Rssi = (sbyte)scanRecord[startByte + offset + 4];
                            offset += 5;
                            IBeaconUUID = scanRecord.Skip(startByte + offset).Take(8).ToArray();

                        }
                        startByte = startByte + AdvertDataLength + 1;
                    }
                }
                catch (Exception)
                {
                    // A truncated record makes an index throw; whatever was found before that
                    // point is still returned.
                    ;
                }
            }
            // Each item stays null when no matching structure or packet type was found.
            return Tuple.Create(Rssi, IBeaconUUID, deviceID);
        }
    }
}

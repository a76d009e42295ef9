/*
 * Extends the library's classic Bluetooth scanner so that each device it finds is raised as a
 * ClassicScan event, using the same ScanEventArgs type as LE results.
 */
using System;
using Android.Bluetooth;
using Android.Content;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using DK.Talvatro.Lib.Bluetooth.Classic;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    internal class ClassicScannerExtended : ClassicScanner
    {
        public ClassicScannerExtended(Context context, BluetoothAdapter bluetoothAdapter) : base(context, bluetoothAdapter)
        {
        }

        public event EventHandler<ScanEventArgs> ClassicScan;

        public override void OnDeviceFound(BluetoothDevice device, int rssi)
        {
            // The scan record argument is null for classic results, so handlers of this event must
            // allow for a null record.
            ClassicScan?.Invoke(this, new ScanEventArgs(Utils.CorrectBluetoothAddress(device.Address), rssi, null));
        }
    }
}

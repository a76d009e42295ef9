/*
 * Receives Android LE scan results. Each result is re-raised as a LeScan event carrying the
 * address after Utils.CorrectBluetoothAddress, the RSSI and the raw scan record.
 */
using System;
using Android.Bluetooth;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;  
  
namespace AndroidPhoneSpecifics.TalvatroUnits
{
    internal class BluetoothAdapterLeScanCallback : Java.Lang.Object, BluetoothAdapter.ILeScanCallback
    {
        public event EventHandler<ScanEventArgs> LeScan;

        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            LeScan?.Invoke(this, new ScanEventArgs(Utils.CorrectBluetoothAddress(device.Address), rssi, scanRecord));
        }
    }
}

// Replacement for the vendor library's dk.talvatro.lib.bluetooth.classic classes, written from 001's calls,
// over the Android host's Bluetooth: classic inquiry and an RFCOMM (serial port profile) connection.
using System.IO;
using Android.Bluetooth;
using Android.Content;
using DK.Talvatro.EP.IO;
using Java.Util;

namespace DK.Talvatro.Lib.Bluetooth.Classic
{
    /// <summary>Runs classic inquiry, again and again, from StartScan to StopScan; each found device goes to OnDeviceFound.</summary>
    public class ClassicScanner : Java.Lang.Object
    {
        readonly Context context;
        readonly BluetoothAdapter adapter;
        readonly object sync = new object();
        Receiver receiver;

        public ClassicScanner(Context context, BluetoothAdapter bluetoothAdapter)
        {
            this.context = context;
            adapter = bluetoothAdapter;
        }

        public void StartScan()
        {
            lock (sync)
            {
                if (receiver != null)
                    return;
                receiver = new Receiver(this);
                var filter = new IntentFilter();
                filter.AddAction(BluetoothDevice.ActionFound);
                filter.AddAction(BluetoothAdapter.ActionDiscoveryFinished);
                context.RegisterReceiver(receiver, filter);
                adapter.StartDiscovery();
            }
        }

        /// <summary>Does nothing when no scan runs.</summary>
        public void StopScan()
        {
            lock (sync)
            {
                if (receiver == null)
                    return;
                context.UnregisterReceiver(receiver);
                receiver = null;
                adapter.CancelDiscovery();
            }
        }

        public virtual void OnDeviceFound(BluetoothDevice device, int rssi)
        {
        }

        class Receiver : BroadcastReceiver
        {
            readonly ClassicScanner scanner;

            public Receiver(ClassicScanner scanner)
            {
                this.scanner = scanner;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                if (scanner.receiver != this)
                    return;
                if (intent.Action == BluetoothDevice.ActionFound)
                    scanner.OnDeviceFound((BluetoothDevice)intent.GetParcelableExtra(BluetoothDevice.ExtraDevice), intent.GetShortExtra(BluetoothDevice.ExtraRssi, short.MinValue));
                else
                    scanner.adapter.StartDiscovery();
            }
        }
    }

    /// <summary>A serial port profile connection to the device; the streams exist once Open has returned.</summary>
    public class ClassicConnector : Java.Lang.Object, IBluetoothConnector
    {
        static readonly UUID SerialPortProfile = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

        readonly BluetoothDevice device;
        BluetoothSocket socket;

        public ClassicConnector(Context context, BluetoothDevice device)
        {
            this.device = device;
        }

        public Stream InputStream => socket?.InputStream;

        public Stream OutputStream => socket?.OutputStream;

        /// <summary>Blocks until connected; throws Java.IO.IOException when the device does not answer.</summary>
        public void Open()
        {
            var s = device.CreateRfcommSocketToServiceRecord(SerialPortProfile);
            s.Connect();
            socket = s;
        }

        public void Close()
        {
            socket?.Close();
        }
    }
}

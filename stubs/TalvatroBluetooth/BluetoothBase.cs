// Replacement for the vendor library's dk.talvatro.lib.bluetooth.BluetoothBase, written from 001's calls,
// over the Android host's Bluetooth.
using Android.Bluetooth;
using Android.Content;

namespace DK.Talvatro.Lib.Bluetooth
{
    public class BluetoothBase : Java.Lang.Object
    {
        protected readonly Context Context;

        public BluetoothBase(Context context)
        {
            Context = context;
        }

        /// <summary>Forgets the pairing with the device through Android's hidden removeBond.</summary>
        public void RemoveBond(BluetoothDevice device)
        {
            device.Class.GetMethod("removeBond")?.Invoke(device);
        }
    }
}

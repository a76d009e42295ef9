/*
 * List item for one unit: it holds the Bluetooth address as a 64-bit number and formats it as a
 * string on each read. CancelLoading does nothing here.
 */
using GalsaNix.Utils;

namespace InstallApp.CoreNew.ViewModels.TestLock
{
    public class UnitItemViewModel : BaseBaseViewModel
    {
        public UnitItemViewModel (ulong longBluetoothAddress)
        {
            LongBluetoothAddress = longBluetoothAddress;
        }

        public ulong LongBluetoothAddress { get; }
        public string BluetoothAddress => LongBluetoothAddress.ToStringBluetoothAddress();

        public virtual void CancelLoading ()
        {
        }
    }
}

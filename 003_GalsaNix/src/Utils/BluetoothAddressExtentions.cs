using System;

namespace GalsaNix.Utils
{
    /// <summary>
    /// Bluetooth addresses as 12 upper-case hex digits without separators ("AABBCCDDEEFF") and as
    /// numbers.
    /// </summary>
    public static class BluetoothAddressExtentions
    {
        public static ulong ToLongBluetoothAddress(this string bluetoothAddress)
        {
            return Convert.ToUInt64(bluetoothAddress.Replace(":", string.Empty), 16);
        }

        public static string ToStringBluetoothAddress(this ulong bluetoothAddress)
        {
            return bluetoothAddress.ToString("X12");
        }
    }
}

/*
 * Small byte helpers: joining arrays, random bytes, and the unit-address range check.
 */
using System.Linq;
using System.Security.Cryptography;

namespace GalsaNix.Utils
{
    public static class Utilities
    {
        public static byte[] CombineByteArrays(params byte[][] arrays)
        {
            // Null arrays count as empty: ({1}, null, {2}) gives {1, 2}.
            return arrays.SelectMany(array => array ?? new byte[0]).ToArray();
        }

        public static byte[] CreateRandomBytes(int count)
        {
            return RandomNumberGenerator.GetBytes(count);
        }

        /// <summary>
        /// A unit address is a non-zero 48-bit Bluetooth address.
        /// </summary>
        public static bool IsTalvatroUnit(ulong bluetoothAddress)
        {
            // 0xFFFFFFFFFFFF passes, while 0 and 0x1000000000000 fail.
            return bluetoothAddress != 0 && bluetoothAddress <= 0xFFFFFFFFFFFFUL;
        }
    }
}

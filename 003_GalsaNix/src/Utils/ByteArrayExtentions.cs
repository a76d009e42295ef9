using System;
using System.Linq;
using System.Text;

namespace GalsaNix.Utils
{
    /// <summary>
    /// Conversions between numbers and bytes, all in big-endian order as the units use them.
    /// </summary>
    public static class ByteArrayExtentions
    {
        public static byte[] GetBytes(this short value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        public static byte[] GetBytes(this int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// The UTF-8 bytes of the text, e.g. of a pincode or of the phone's Bluetooth address.
        /// </summary>
        public static byte[] GetBytes(this string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }

        /// <summary>
        /// The bytes the hex digits stand for; separators such as ':' are skipped, so
        /// "AA:BB:CC:DD:EE:FF" gives 6 bytes.
        /// </summary>
        public static byte[] ToByteArray(this string hex)
        {
            var digits = new string(hex.Where(Uri.IsHexDigit).ToArray());
            return Enumerable.Range(0, digits.Length / 2)
                .Select(i => Convert.ToByte(digits.Substring(i * 2, 2), 16))
                .ToArray();
        }

        public static short GetInt16(this byte[] data, int offset = 0)
        {
            return (short)((data[offset] << 8) | data[offset + 1]);
        }

        public static int GetInt32(this byte[] data, int offset = 0)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        public static string ToHexString(this byte[] data)
        {
            return data == null ? string.Empty : BitConverter.ToString(data).Replace("-", string.Empty);
        }
    }
}

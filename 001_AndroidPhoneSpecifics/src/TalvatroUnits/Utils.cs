/*
 * Converts Bluetooth addresses between a numeric value and colon-separated text, using GalsaNix
 * helpers and then inserting or removing the colons.
 */
using System.Text;
using GalsaNix.Utils;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    internal static class Utils
    {
        public static string CorrectBluetoothAddress(ulong deviceAddress)
        {
            var simpleAddress = deviceAddress.ToStringBluetoothAddress();
            var correctAddress = new StringBuilder();

            for (var i = 0;  i < simpleAddress.Length; i++)
            {
                correctAddress.Append(simpleAddress[i]);
                // Adds a colon after every odd index except the last, which groups the characters
                // in pairs. For example, a 12-character AABBCCDDEEFF becomes AA:BB:CC:DD:EE:FF.
                if (i % 2 != 0 && i != simpleAddress.Length - 1)
                {
                    correctAddress.Append(":");
                }
            }

            return correctAddress.ToString();
        }

        public static ulong CorrectBluetoothAddress(string address)
        {
            // Strips all colons before parsing, so text with or without separators gives the same
            // number.
            return address.Replace(":", "").ToLongBluetoothAddress();
        }
    }
}

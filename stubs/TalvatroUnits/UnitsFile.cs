// Stand-in units of the shared data file: reads the `units` array of stubs/TalvatroServer/data.json (the file that
// seeds the server replacement) into one stand-in unit per entry.
using System;
using System.IO;
using System.Linq;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using Newtonsoft.Json.Linq;

namespace TalvatroUnits
{
    public static class UnitsFile
    {
        public static StandInUnit[] Load(string path) => Parse(File.ReadAllText(path));

        public static StandInUnit[] Parse(string json)
        {
            return ((JArray)JObject.Parse(json)["units"]).Cast<JObject>().Select(u => new StandInUnit
            {
                Id = (int?)u["id"] ?? 0,
                BluetoothAddress = ((string)u["bluetoothAddress"]).Replace(":", string.Empty).ToUpperInvariant(),
                AuthenticationKey = Convert.FromBase64String((string)u["authenticationKey"]),
                KeyDeriveKey = Convert.FromBase64String((string)u["keyDeriveKey"]),
                Pincode = (string)u["pincode"],
                QrCode = (string)u["qrCode"],
                SoftwareVersion = new Version((string)u["softwareVersion"]),
                HardwareVersion = new Version((string)u["hardwareVersion"] ?? "1.0"),
                HardwareType = (UnitType)Enum.Parse(typeof(UnitType), (string)u["unitType"]),
                BtMode = (BtMode)((int?)u["btMode"] ?? 0),
                TxPower = (int?)u["txPower"] ?? 0,
                TxPowerBle = (int?)u["txPower"] ?? 0,
                BatteryVoltage = (int?)u["batteryVoltage"] ?? 0
            }).ToArray();
        }
    }
}

using System;
using GalsaNix.Services.Models;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.CommandData
{
    /// <summary>
    /// Turns the value bytes of a read or write reply into command data, and a server command's
    /// value into the bytes a write sends.
    /// </summary>
    internal static class TalvatroCommandDataParser
    {
        public static ITalvatroCommandData Parse(TalvatroUnitCommandDataType dataType, byte[] data)
        {
            switch (dataType)
            {
                case TalvatroUnitCommandDataType.HardwareType:
                    return new TalvatroReadHardwareTypeCommand(data);
                case TalvatroUnitCommandDataType.SoftwareVersion:
                    return new TalvatroReadSoftwareVersionCommand(data);
                default:
                    return new TalvatroReadValueCommand(dataType, data);
            }
        }

        /// <summary>
        /// A hardware type is given by its name or number and sent as 2 bytes; another number is
        /// sent as 4 bytes; anything else is Base64 of the bytes to send.
        /// </summary>
        public static byte[] ToBytes(TalvatroUnitCommandDataType dataType, string value)
        {
            if (dataType == TalvatroUnitCommandDataType.HardwareType)
            {
                return ((short)(UnitType)Enum.Parse(typeof(UnitType), value)).GetBytes();
            }
            int number;
            if (int.TryParse(value, out number))
            {
                return number.GetBytes();
            }
            return Convert.FromBase64String(value ?? string.Empty);
        }
    }
}

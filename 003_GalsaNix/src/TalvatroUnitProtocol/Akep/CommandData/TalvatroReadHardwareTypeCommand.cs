/*
 * TalvatroCommandDataParser.Parse builds this for HardwareType replies, reading the value bytes
 * with GetInt16 and casting the result to UnitType.
 */
using GalsaNix.Services.Models;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.CommandData
{
    /// <summary>
    /// The unit's hardware type, 2 bytes.
    /// </summary>
    public class TalvatroReadHardwareTypeCommand : ITalvatroCommandData
    {
        public TalvatroReadHardwareTypeCommand(byte[] data)
        {
            // The cast does not check the number, so an unknown value stays a bare number and
            // ToUserFriendlyString shows it as digits.
            HardwareType = (UnitType)data.GetInt16();
        }

        public TalvatroUnitCommandDataType CommandOptionType => TalvatroUnitCommandDataType.HardwareType;

        public UnitType HardwareType { get; }

        public string ToUserFriendlyString() => HardwareType.ToString();
    }
}

using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.CommandData
{
    /// <summary>
    /// Any other parameter: a number of 1, 2 or 4 bytes, or else raw bytes shown in hex.
    /// </summary>
    public class TalvatroReadValueCommand : ITalvatroCommandData
    {
        public TalvatroReadValueCommand(TalvatroUnitCommandDataType dataType, byte[] data)
        {
            CommandOptionType = dataType;
            Data = data;
            switch (data.Length)
            {
                case 1:
                    Value = data[0];
                    break;
                case 2:
                    Value = data.GetInt16();
                    break;
                case 4:
                    Value = data.GetInt32();
                    break;
            }
        }

        public TalvatroUnitCommandDataType CommandOptionType { get; }

        public byte[] Data { get; }

        public int? Value { get; }

        /// <summary>
        /// A hardware version is its two bytes, major and minor (5.3); other values their number.
        /// </summary>
        public string ToUserFriendlyString() => CommandOptionType == TalvatroUnitCommandDataType.HardwareVersion && Data.Length == 2
            ? $"{Data[0]}.{Data[1]}" : Value?.ToString() ?? Data.ToHexString();
    }
}

using GalsaNix.TalvatroUnitProtocol.Akep.CommandData;
using GalsaNix.Services.Models;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    /// <summary>
    /// Writes one parameter of the unit: the data type followed by the server command's value. The
    /// unit answers like a read, with the value it now holds.
    /// </summary>
    public class TalvatroWriteCommand : TalvatroReadCommand
    {
        private readonly byte[] value;

        public TalvatroWriteCommand()
        {
        }

        public TalvatroWriteCommand(TalvatroUnitCommandDataType dataType, TalvatroServerCommand talvatroServerCommand)
            : base(dataType)
        {
            value = TalvatroCommandDataParser.ToBytes(dataType, talvatroServerCommand.Value);
        }

        public override TalvatroUnitCommandType CommandType => TalvatroUnitCommandType.Write;

        public override byte[] DataForUnit => Utilities.CombineByteArrays(((short)DataType).GetBytes(), value);
    }
}

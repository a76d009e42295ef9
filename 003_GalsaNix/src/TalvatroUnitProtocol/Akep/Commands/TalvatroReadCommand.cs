using System;
using GalsaNix.TalvatroUnitProtocol.Akep.CommandData;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    /// <summary>
    /// Reads one parameter of the unit. The request carries the data type; the unit answers with
    /// the data type followed by the value, which is parsed into TalvatroCommandData.
    /// </summary>
    public class TalvatroReadCommand : TalvatroUnitCommand
    {
        public TalvatroReadCommand()
        {
        }

        public TalvatroReadCommand(TalvatroUnitCommandDataType dataType)
        {
            DataType = dataType;
        }

        public TalvatroUnitCommandDataType DataType { get; protected set; }

        private ITalvatroCommandData talvatroCommandData;

        public override ITalvatroCommandData TalvatroCommandData => talvatroCommandData;

        public override TalvatroUnitCommandType CommandType => TalvatroUnitCommandType.Read;

        public override byte[] DataForUnit => ((short)DataType).GetBytes();

        /// <summary>
        /// The first 2 bytes are the data type, the rest is its value.
        /// </summary>
        public override byte[] DataFromUnit
        {
            set
            {
                DataType = (TalvatroUnitCommandDataType)value.GetInt16();
                var data = new byte[value.Length - 2];
                Array.Copy(value, 2, data, 0, data.Length);
                talvatroCommandData = TalvatroCommandDataParser.Parse(DataType, data);
            }
        }

        public override string ToString() => TalvatroCommandData?.ToUserFriendlyString() ?? DataType.ToString();

        /// <summary>
        /// The reply must be of the same kind and carry the data type that was asked for.
        /// </summary>
        public override void VerifyResult(ITalvatroUnitCommand intendedCommand)
        {
            var cmd = intendedCommand as TalvatroReadCommand;
            if (cmd == null || cmd.CommandType != CommandType || cmd.DataType != DataType)
                throw new EpLogicException(string.Format("{0} {1} was unsuccessfull", CommandType, DataType));
        }
    }
}

/*
 * Holds a command's outgoing and incoming unit data. CommandType is never assigned, so it keeps
 * the enum's default, and VerifyResult accepts any result.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;

namespace GalsaNix.TalvatroUnitProtocol.Decep
{
    class DecepOpenUnitCommand : ITalvatroUnitCommand
    {
        public TalvatroUnitCommandType CommandType { get; }
        public ITalvatroCommandData TalvatroCommandData { get; set; }
        public byte[] DataForUnit { get; set; }

        public byte[] DataFromUnit { get; set; }

        public void VerifyResult(ITalvatroUnitCommand intendedCommand)
        {
           
        }
    }
}

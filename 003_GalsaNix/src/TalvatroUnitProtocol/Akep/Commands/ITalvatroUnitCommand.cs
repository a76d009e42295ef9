/*
 * One unit command: DataForUnit supplies the bytes to send, the reply is written to the set-only
 * DataFromUnit, and VerifyResult checks it against the intended command.
 */
namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    public interface ITalvatroUnitCommand
    {
        byte[] DataForUnit { get; }
        byte[] DataFromUnit { set; }

        TalvatroUnitCommandType CommandType { get; }

        ITalvatroCommandData TalvatroCommandData { get; }

        void VerifyResult(ITalvatroUnitCommand intendedCommand);
    }
}

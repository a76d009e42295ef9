/*
 * Builds an ITalvatroUnitCommand for a command type such as Open or Read.
 */
namespace GalsaNix.TalvatroUnitProtocol.Akep.Commands
{
    public interface ITalvatroUnitCommandFactory
    {
        ITalvatroUnitCommand CreateTalvatroUnitCommand(TalvatroUnitCommandType talvatroUnitCommandType);
    }
}

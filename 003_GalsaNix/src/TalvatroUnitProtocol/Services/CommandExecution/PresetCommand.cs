using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Services.Models;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    /// <summary>
    /// Reads the executor sends on their own; each has the value of the server command it sends.
    /// </summary>
    public enum PresetCommand : short
    {
        Voltage = (short)TalvatroServerCommandType.GetBatteryVoltage
    }

    /// <summary>
    /// What the unit gave for a preset.
    /// </summary>
    public class PresetCommandResult
    {
        public ITalvatroCommandData[] CommandResults { get; set; }
    }
}

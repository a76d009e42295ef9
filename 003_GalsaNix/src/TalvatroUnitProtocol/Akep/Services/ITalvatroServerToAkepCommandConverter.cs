/*
 * Turns a TalvatroServerCommand into an ITalvatroUnitCommand that
 * ITalvatroService.ExecuteCommandAsync can run.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.Services.Models;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    public interface ITalvatroServerToAkepCommandConverter
    {
        ITalvatroUnitCommand CreateAkepUnitCommand(TalvatroServerCommand talvatroServerCommand);
    }
}

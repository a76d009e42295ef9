/*
 * Reports as a bool whether a given server command type is supported.
 */
using GalsaNix.Services.Models;

namespace GalsaNix.TalvatroUnitProtocol.Services
{
    public interface ISupportedCommandsManager
    {
        bool IsCommandSupported(TalvatroServerCommandType talvatroServerCommandType);
    }
}

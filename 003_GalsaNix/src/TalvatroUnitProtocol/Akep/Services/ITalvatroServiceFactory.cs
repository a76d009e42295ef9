/*
 * Creates an ITalvatroService bound to the given communication service and command factory.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    public interface ITalvatroServiceFactory
    {
        ITalvatroService Create(ICommunicationService communicationService, ITalvatroUnitCommandFactory talvatroUnitCommandFactory);
    }
}

/*
 * Creates a unit service through Talvatro.CreateService. It then attaches the command factory and
 * communication service, which must be set before the service exchanges any messages.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    class TalvatroServiceFactory : ITalvatroServiceFactory
    {
        public ITalvatroService Create(ICommunicationService communicationService, ITalvatroUnitCommandFactory talvatroUnitCommandFactory)
        {
            var talvatroUnitCommunicationService = Talvatro.CreateService();
            talvatroUnitCommunicationService.TalvatroUnitCommandFactory = talvatroUnitCommandFactory;
            talvatroUnitCommunicationService.CommunicationService = communicationService;
            return talvatroUnitCommunicationService;
        }
    }
}

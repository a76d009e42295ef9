/*
 * Asynchronously builds an ICommunicationService for the unit that the given UnitKey targets, with
 * cancellation.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.Services.Keys;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommunicationService
{
    internal interface ICommunicationServiceFactory
    {
        Task<ICommunicationService> CreateCommunicationServiceAsync(UnitKey key, CancellationToken cancellationToken);
    }
}

/*
 * Checks an AkepRequestMessage; Verify returns no value to inspect.
 */
using GalsaNix.TalvatroUnitProtocol.Akep.Messages;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Services
{
    internal interface IAkepRequestVerificationService
    {
        void Verify(AkepRequestMessage request);
    }
}

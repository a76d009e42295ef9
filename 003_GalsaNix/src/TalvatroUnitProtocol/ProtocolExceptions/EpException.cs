/*
 * Base type for the Ep exceptions. The executor logs these as failed commands and then rethrows
 * them.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class EpException : Exception
    {
        public EpException(string message = "", Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

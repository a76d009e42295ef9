/*
 * EpException subtype that, like EpIOException, ends the executor's minor-command loop early.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class EpLogicException : EpException
    {
        public EpLogicException(string message = "", Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

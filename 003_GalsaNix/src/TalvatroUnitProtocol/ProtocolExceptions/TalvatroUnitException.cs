/*
 * Exception that derives straight from Exception, outside the EpException handling that drives the
 * executor's failure logging.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class TalvatroUnitException : Exception
    {
        public TalvatroUnitException(string message = "", Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

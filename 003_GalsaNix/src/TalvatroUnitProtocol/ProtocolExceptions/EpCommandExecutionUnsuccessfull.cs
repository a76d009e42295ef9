/*
 * EpException subtype. The executor logs it as a failed command, and the minor-command loop skips
 * only that command.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class EpCommandExecutionUnsuccessfull : EpException
    {
        public EpCommandExecutionUnsuccessfull(string message = "", Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

/*
 * Exception that carries an optional message and inner exception. It derives from Exception
 * directly, so the executor's EpException handlers do not log it.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class BluetoothCommunicationException : Exception
    {
        public BluetoothCommunicationException(string message = "", Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

/*
 * Distinct exception type that adds no members to Exception, so callers can catch it separately.
 */
using System;

namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class BluetoothProtocolNotSupportedException:Exception
    {
    
    }
}

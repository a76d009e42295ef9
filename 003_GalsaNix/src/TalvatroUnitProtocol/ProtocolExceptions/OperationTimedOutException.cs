/*
 * TalvatroUnitException subtype whose message is always the same fixed text about an operation
 * running too long.
 */
namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class OperationTimedOutException: TalvatroUnitException
    {
        public OperationTimedOutException(): base("Operation took longer than expected")
        {

        }
    }
}

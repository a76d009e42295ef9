/*
 * TalvatroUnitException subtype that always carries a fixed message saying no unit is available
 * nearby.
 */
namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    public class NoTalvatroUnitFoundException : TalvatroUnitException
    {
        public NoTalvatroUnitFoundException(): base("No currently available talvatro unit around")
        {
        }
    }
}

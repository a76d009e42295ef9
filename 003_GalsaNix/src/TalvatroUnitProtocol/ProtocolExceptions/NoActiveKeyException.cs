/*
 * TalvatroUnitException subtype whose message is always the same fixed text about a missing active
 * key.
 */
namespace GalsaNix.TalvatroUnitProtocol.ProtocolExceptions
{
    class NoActiveKeyException : TalvatroUnitException
    {
        public NoActiveKeyException() : base("No currently active key for this command")
        {
        }
    }
}

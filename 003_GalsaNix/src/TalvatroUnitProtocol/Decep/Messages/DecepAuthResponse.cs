/*
 * An auth reply with no fields of its own, so reading it consumes only the length.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepAuthResponse : DecepResponse
    {
        public override DecepMessageType RequestType { get; } = DecepMessageType.AuthResponse;
    }
}

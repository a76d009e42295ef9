/*
 * Parses the done reply: after the base length comes a 4-byte nonce, and the rest of the stream is
 * decrypted with the session key into Data.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepDoneResponse : DecepResponse
    {
        private readonly byte[] sessionKey;
        public override DecepMessageType RequestType { get; } = DecepMessageType.DoneResponse;

        public DecepDoneResponse(byte[] sessionKey)
        {
            this.sessionKey = sessionKey;
        }

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            // Nonce is set before Decrypt because both the decryption header and the nonce
            // argument are built from it.
            Nonce = input.ReadInt32();

            byte[] data = input.Read();

            Data = Decrypt(sessionKey, data);
        }
    }
}

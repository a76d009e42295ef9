/*
 * Parses the open command reply: a clear 4-byte nonce, then a payload decrypted with the session
 * key. The first 4 bytes of that payload are the open time and the next 4 are the delay.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepOpenCommandResponse : DecepResponse
    {
        private readonly byte[] sessionKey;
        public override DecepMessageType RequestType { get; } = DecepMessageType.OpenCommandResponse;

        public DecepOpenCommandResponse(byte[] sessionKey)
        {
            this.sessionKey = sessionKey;
        }

        public int OpenTime { get; private set; }

        public int Delay { get; private set; }

        public override void Read(StreamHelper input)
        {
            base.Read(input);

            // The nonce is read before decrypting because Decrypt builds its header from Nonce.
            Nonce = input.ReadInt32();
            byte[] data = input.Read();
            byte[] decryptedData = Decrypt(sessionKey, data);

            OpenTime = decryptedData.GetInt32();
            Delay = decryptedData.GetInt32(4);
        }
    }
}

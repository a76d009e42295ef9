/*
 * Parses the version reply: the nonce in the clear, then a payload decrypted with the session key
 * whose first 4 bytes give Version.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepVersionResponse : DecepResponse
    {
        private readonly byte[] sessionKey;
        public override DecepMessageType RequestType { get; } = DecepMessageType.VersionResponse;
        
        public DecepVersionResponse(byte[] sessionKey)
        {
            this.sessionKey = sessionKey;
        }

        public int Version { get; private set; }
        public override void Read(StreamHelper input)
        {
            base.Read(input);            
            // The caller compares this nonce with its own count, and Decrypt needs it, so it must
            // be read first.
            Nonce = input.ReadInt32();            
            byte[] data = input.Read();            
            Version = Decrypt(sessionKey, data).GetInt32();
        }
    }
}

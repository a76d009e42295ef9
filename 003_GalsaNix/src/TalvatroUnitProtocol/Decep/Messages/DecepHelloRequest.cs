/*
 * Builds the plaintext hello request from type, length, client id and client random.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepHelloRequest: DecepRequest
    {
        private readonly byte[] clientId;
        private readonly byte[] clientRandom;
        public override DecepMessageType RequestType { get; } = DecepMessageType.HelloRequest;        
        public DecepHelloRequest(byte[] clientId, byte[] clientRandom)
        {
            this.clientId = clientId;
            this.clientRandom = clientRandom;
        }

        public override byte[] Data
        {
            get
            {
                using (StreamHelper dos = new StreamHelper())
                {
                    dos.WriteShort((short)RequestType);
                    // A zero placeholder holds the length field until the size is known, and the
                    // final position is then written back at offset 2. With the 16-byte client
                    // random, the total is 20 bytes plus the client id length.
                    dos.WriteShort(0);
                    dos.Write(clientId);
                    dos.Write(clientRandom);

                    Length = (short) dos.Position;
                    dos.Seek(2);
                    dos.WriteShort(Length);

                    return dos.ToArray();
                }
            }
        }
    }
}

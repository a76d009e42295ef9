/*
 * Builds the encrypted done request: type, length and nonce in the clear, followed by the
 * encryption of an empty payload under the session key.
 */
using System.Linq;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepDoneRequest: DecepRequest
    {
        private readonly byte[] sessionKey;
        public override DecepMessageType RequestType { get; } = DecepMessageType.DoneRequest;        
        public DecepDoneRequest(int nonce, byte[] sessionKey)
        {
            Nonce = nonce;
            this.sessionKey = sessionKey;
        }

        public override byte[] Data
        {
            get
            {
                using (StreamHelper dos = new StreamHelper())
                {
                    while (Length == 0)
                    {
                        // The first pass writes with Length 0, and the second rewrites with the
                        // measured size. This matters because the header inside Encrypt includes
                        // Length, so the ciphertext must be produced with the final value.
                        Length = (short)dos.Position;
                        dos.Seek(0);
                        dos.WriteShort((short)RequestType);
                        dos.WriteShort(Length);
                        dos.WriteInt32(Nonce);
                        dos.Write(Encrypt(sessionKey, new byte[0]));
                    }

                    return dos.ToArray();
                }
            }
        }
    }
}

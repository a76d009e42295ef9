/*
 * Builds the encrypted version request: type, length and nonce in the clear, then the 4-byte
 * version encrypted under the session key.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepVersionRequest : DecepRequest
    {
        private readonly byte[] sessionKey;
        private readonly int version;
        public override DecepMessageType RequestType { get; } = DecepMessageType.VersionRequest;

        public DecepVersionRequest(int version, byte[] sessionKey, int nonce)
        {
            this.version = version;
            this.sessionKey = sessionKey;
            Nonce = nonce;
        }


        public override byte[] Data
        {
            get
            {
                using (StreamHelper dos = new StreamHelper())
                {
                    while (Length == 0)
                    {
                        // The first pass measures with Length 0, and the second rewrites with the
                        // real size. The first pass's ciphertext is overwritten because its header
                        // held a length of 0.
                        Length = (short)dos.Position;
                        dos.Seek(0);
                        dos.WriteShort((short)RequestType);
                        dos.WriteShort(Length);
                        dos.WriteInt32(Nonce);
                        dos.Write(Encrypt(sessionKey, version.GetBytes()));
                    }

                    return dos.ToArray();
                }
            }
        }
    }
}

/*
 * Builds the plaintext auth request: type, length, client id, server random, six zero bytes, and
 * an OMAC over those fields keyed with the auth key.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal class DecepAuthRequest : DecepRequest
    {
        private readonly byte[] authKey;
        private readonly byte[] clientId;
        private readonly byte[] serverRandom;
        public override DecepMessageType RequestType { get; } = DecepMessageType.AuthRequest;

        public DecepAuthRequest(byte[] clientId, byte[] serverRandom, byte[] authKey)
        {
            this.clientId = clientId;
            this.serverRandom = serverRandom;
            this.authKey = authKey;
        }

        /// <summary>
        /// Unencrypted message!
        /// </summary>
        public override byte[] Data
        {
            get
            {
                using (StreamHelper dos = new StreamHelper())
                {
                    //for computing omac
                    byte[] header = new byte[6];
                    // The loop makes two passes. The first runs with Length 0 and takes the total
                    // size from the stream position. The second rewinds and rewrites using that
                    // size, so the OMAC input holds the real length. The loop stops once Length is
                    // non-zero.
                    while (Length == 0)
                    {
                        Length = (short)dos.Position;
                        dos.Seek(0);
                        dos.WriteShort((short)RequestType);
                        dos.WriteShort(Length);
                        dos.Write(clientId);
                        dos.Write(serverRandom);
                        dos.Write(header);

                        byte[] omac = ProtocolUtilities.GenerateOmac(authKey, ((short)RequestType).GetBytes(), Length.GetBytes(), clientId, serverRandom, header);

                        dos.Write(omac);
                    }

                    return dos.ToArray();
                }
            }
        }
    }
}

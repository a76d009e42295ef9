/*
 * Serializes the authentication response as type, length, nonce and the encrypted 4-byte status.
 * The length is found by writing the message twice.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    class AkepAuthResponse : AkepResponseMessage
    {
        #region Fields

        private int status;

        #endregion

        #region Public Properties

        public override AkepRequestType RequestType => AkepRequestType.AuthResponse;

        public override byte[] Data
        {
            get
            {
                using (var stream = new StreamHelper())
                {
                    // When Length starts at 0, the first pass writes everything with a zero
                    // length, and that pass only measures the size. The second pass sets Length to
                    // the byte count, seeks back and rewrites the message with the real length,
                    // and the loop then ends.
                    while (Length == 0)
                    {
                        Length = (short) stream.Position;
                        stream.Seek(0L);
                        stream.WriteShort((short) RequestType);
                        stream.WriteShort(Length);
                        stream.WriteInt32(Nonce);

                        stream.Write(Encrypt(ByteArrayExtentions.GetBytes(status)));
                    }
                    return stream.ToArray();
                }
            }
        }

        #endregion
    }
}

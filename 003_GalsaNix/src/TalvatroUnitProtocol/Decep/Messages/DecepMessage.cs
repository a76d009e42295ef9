/*
 * Holds the state shared by every Decep message. The encryption header joins the 2-byte type,
 * 2-byte length and 4-byte nonce into 8 bytes, so changing Length or Nonce changes the encryption
 * result.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal abstract class DecepMessage
    {
        public abstract DecepMessageType RequestType { get; }
        public short Length { get; protected set; }
        public int Nonce { get; set; }
        public virtual byte[] Data { get; protected set; }

        protected virtual byte[] GetEncryptionHeader()
        {
            return Utilities.CombineByteArrays(new[] { ((short)RequestType).GetBytes(), Length.GetBytes(), Nonce.GetBytes() });
        }
    }
}

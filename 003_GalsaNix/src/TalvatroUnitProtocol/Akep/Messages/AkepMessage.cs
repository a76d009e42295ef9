/*
 * Holds the fields that the shown request and response messages share: type, length, nonce, data
 * and session key.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal abstract class AkepMessage
    {
        public abstract AkepRequestType RequestType { get; }

        public short Length { get; protected set; }

        public int Nonce { get; set; }

        public virtual byte[] Data { get; protected set; }

        public byte[] SessionKey { get; set; }

        /// <summary>
        /// Type and Length form the header bound into encryption and decryption, so Length must be
        /// final before either one runs.
        /// </summary>
        protected virtual byte[] GetEncryptionHeader()
        {
            return Utilities.CombineByteArrays(((short)RequestType).GetBytes(), Length.GetBytes());
        }
    }
}

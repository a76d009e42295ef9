/*
 * Base for incoming messages: Read takes only the two-byte length, and subclasses call it before
 * reading their own fields.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal abstract class AkepRequestMessage : AkepMessage
    {
        public virtual void Read(StreamHelper input)
        {
            Length = input.ReadShort();
        }

        protected byte[] Decrypt(byte[] dataEncrypted)
        {
            return EncryptionUtils.Decrypt(Nonce, SessionKey, dataEncrypted, GetEncryptionHeader());
        }
    }
}

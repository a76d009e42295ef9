/*
 * Base for outgoing messages; Encrypt uses the message's nonce, session key and type-and-length
 * header.
 */
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep.Messages
{
    internal abstract class AkepResponseMessage : AkepMessage
    {
        public byte[] Encrypt(byte[] data)
        {
            return EncryptionUtils.Encrypt(Nonce, SessionKey, data, GetEncryptionHeader());
        }
    }
}

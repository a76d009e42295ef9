/*
 * Base class for replies. Read takes the length field, and Decrypt reverses the request layout by
 * moving the first 16 bytes to the end before calling EncryptionUtils with the 16-bit nonce and
 * the header.
 */
using GalsaNix.Utils;
using System.Linq;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal abstract class DecepResponse : DecepMessage
    {
        public virtual void Read(StreamHelper input)
        {
            Length = input.ReadShort();
        }

        protected byte[] Decrypt(byte[] sessionkey, byte[] data)
        {
            var encryptedBytes = Utilities.CombineByteArrays(new[] { data.Skip(16).ToArray(), (data.Take(16).ToArray()) });
            return EncryptionUtils.Decrypt(((short)Nonce).GetBytes(), sessionkey, encryptedBytes, GetEncryptionHeader());
        }
    }
}

/*
 * Encrypts a request payload with the nonce cut to 16 bits and the 8-byte header. It then moves
 * the bytes that follow the payload length to the front of the result.
 */
using System.Linq;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Decep.Messages
{
    internal abstract class DecepRequest : DecepMessage
    {
        protected byte[] Encrypt(byte[] sessionkey, byte[] data)
        {
			byte[] result = EncryptionUtils.Encrypt(((short)Nonce).GetBytes(), sessionkey, data, GetEncryptionHeader());
			return Utilities.CombineByteArrays(new[] { result.Skip(data.Length).ToArray(), result.Take(data.Length).ToArray() });
        }
    }
}

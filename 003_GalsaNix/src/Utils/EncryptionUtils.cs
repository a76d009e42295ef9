using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace GalsaNix.Utils
{
    /// <summary>
    /// AES in EAX mode: the result is the ciphertext followed by a 16-byte tag over the nonce, the
    /// associated data and the ciphertext. Decrypt throws when the tag does not match.
    /// </summary>
    public static class EncryptionUtils
    {
        private const int TagBits = 128;

        public static byte[] Encrypt(int nonce, byte[] key, byte[] data, byte[] associatedData)
        {
            return Encrypt(nonce.GetBytes(), key, data, associatedData);
        }

        public static byte[] Decrypt(int nonce, byte[] key, byte[] data, byte[] associatedData)
        {
            return Decrypt(nonce.GetBytes(), key, data, associatedData);
        }

        public static byte[] Encrypt(byte[] nonce, byte[] key, byte[] data, byte[] associatedData)
        {
            return Process(true, nonce, key, data, associatedData);
        }

        public static byte[] Decrypt(byte[] nonce, byte[] key, byte[] data, byte[] associatedData)
        {
            return Process(false, nonce, key, data, associatedData);
        }

        private static byte[] Process(bool encrypt, byte[] nonce, byte[] key, byte[] data, byte[] associatedData)
        {
            var cipher = new EaxBlockCipher(new AesEngine());
            cipher.Init(encrypt, new AeadParameters(new KeyParameter(key), TagBits, nonce, associatedData));
            var output = new byte[cipher.GetOutputSize(data.Length)];
            var length = cipher.ProcessBytes(data, 0, data.Length, output, 0);
            cipher.DoFinal(output, length);
            return output;
        }
    }
}

using System;
using System.Security.Cryptography;

namespace Caltalix.Ucprobe.Licensing.Shared.Cryptography
{
    /// <summary>
    /// RSA key pairs as XML strings: the licensing server encrypts the symmetric key and IV with
    /// the computer's public key, and the client decrypts them with its private key.
    /// </summary>
    public static class AsymmetricEncryption
    {
        /// <summary>
        /// Makes a new key pair of the given size: the public key alone, and the public and
        /// private keys together.
        /// </summary>
        public static void GenerateKeys(int keySize, out string publicKey, out string publicAndPrivateKey)
        {
            using (var provider = new RSACryptoServiceProvider(keySize))
            {
                provider.PersistKeyInCsp = false;
                publicKey = provider.ToXmlString(false);
                publicAndPrivateKey = provider.ToXmlString(true);
            }
        }

        /// <summary>
        /// Decrypts OAEP-padded data with the private key; a null or empty input throws, and data
        /// that was not made for this key throws a CryptographicException.
        /// </summary>
        public static byte[] Decrypt(byte[] data, int keySize, string publicAndPrivateKeyXml)
        {
            if (data == null || data.Length == 0)
                throw new ArgumentNullException("data");
            if (string.IsNullOrEmpty(publicAndPrivateKeyXml))
                throw new ArgumentNullException("publicAndPrivateKeyXml");

            using (var provider = new RSACryptoServiceProvider(keySize))
            {
                provider.PersistKeyInCsp = false;
                provider.FromXmlString(publicAndPrivateKeyXml);
                return provider.Decrypt(data, true);
            }
        }
    }
}

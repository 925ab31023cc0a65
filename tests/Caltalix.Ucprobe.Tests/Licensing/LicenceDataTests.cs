/*
 * Builds the activation answer the way ServerAnswer does: an array with the RSA-encrypted AES key,
 * the RSA-encrypted IV and the AES-encrypted serialized response. It then takes the answer apart
 * with AsymmetricEncryption and Symmetric.AesEncryptor. The tests check a full round trip, check
 * that the wrong private key or the wrong AES key ends in a CryptographicException, and check that
 * GZip gives text back and rejects bytes it did not make.
 */
using System;
using System.Security.Cryptography;
using Caltalix.Ucprobe.Licensing.Shared;
using Caltalix.Ucprobe.Licensing.Shared.Compress;
using Caltalix.Ucprobe.Licensing.Shared.Cryptography;
using Caltalix.Ucprobe.Licensing.Shared.Data;
using Caltalix.Ucprobe.Licensing.Shared.Models;
using Xunit;

namespace Caltalix.Ucprobe.Tests.Licensing
{
    /// <summary>
    /// The licence activation answer, as the licence manager reads it: the server encrypts a
    /// symmetric key and IV with the computer's public key, and the licence with that key.
    /// </summary>
    public class LicenceDataTests
    {
        static object[] ServerAnswer(string publicKey, ActivateLicenseResponse2 response, byte[] key, byte[] iv)
        {
            // PersistKeyInCsp set to false keeps the provider's key out of the machine's key
            // store. FromXmlString then loads the given public key. Encrypt with true uses OAEP
            // padding, so a 1024-bit key carries at most 128 - 42 = 86 bytes, which is enough for
            // the 32-byte key and the 16-byte IV.
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                rsa.PersistKeyInCsp = false;
                rsa.FromXmlString(publicKey);
                return new object[] {
                    rsa.Encrypt(key, true),
                    rsa.Encrypt(iv, true),
                    Symmetric.AesEncryptor.Binary.Encrypt(response.Serialize(), key, iv) };
            }
        }

        [Fact]
        public void ActivationAnswerDecryptsWithThePrivateKey()
        {
            string publicKey, privateKey;
            AsymmetricEncryption.GenerateKeys(1024, out publicKey, out privateKey);
            // 32 bytes is an AES-256 key and 16 bytes is the AES block size for the IV. Seeded
            // Random gives the same bytes on every run.
            var key = new byte[32]; var iv = new byte[16];
            new Random(7).NextBytes(key); new Random(8).NextBytes(iv);
            var sent = new ActivateLicenseResponse2 { License = new License { Key = "K-1", Index = 3 }, Features = new[] { 4, 9 } };

            var answer = ServerAnswer(publicKey, sent, key, iv);
            // Decrypting with the matching private key gives back the key and IV that ServerAnswer
            // encrypted.
            var symKey = AsymmetricEncryption.Decrypt(answer[0] as byte[], 1024, privateKey);
            var symIv = AsymmetricEncryption.Decrypt(answer[1] as byte[], 1024, privateKey);
            // The cast with as gives null for any other type, and the asserts below would then
            // throw instead of comparing.
            var got = Symmetric.AesEncryptor.Binary.Decrypt(answer[2] as byte[], symKey, symIv).Deserialize() as ActivateLicenseResponse2;

            Assert.Equal("K-1", got.License.Key);
            Assert.Equal(3, got.License.Index);
            Assert.Equal(new[] { 4, 9 }, got.Features);
        }

        [Fact]
        public void AnswerForAnotherComputerIsRefused()
        {
            string publicKey, privateKey, otherPublic, otherPrivate;
            AsymmetricEncryption.GenerateKeys(1024, out publicKey, out privateKey);
            AsymmetricEncryption.GenerateKeys(1024, out otherPublic, out otherPrivate);
            // The answer is encrypted for the other computer's public key, so only otherPrivate
            // can open it.
            var answer = ServerAnswer(otherPublic, new ActivateLicenseResponse2(), new byte[32], new byte[16]);

            Assert.ThrowsAny<CryptographicException>(() => AsymmetricEncryption.Decrypt(answer[0] as byte[], 1024, privateKey));
            // An empty cipher array is refused with ArgumentNullException instead of a
            // cryptographic error.
            Assert.Throws<ArgumentNullException>(() => AsymmetricEncryption.Decrypt(new byte[0], 1024, privateKey));
        }

        [Fact]
        public void WrongSymmetricKeyDoesNotGiveTheLicenceBack()
        {
            var key = new byte[32]; key[0] = 1;
            // The same cipher must decrypt with the key it was made with, and fail with a
            // different 32-byte key.
            var cipher = Symmetric.AesEncryptor.String.Encrypt("licence", key, new byte[16]);

            Assert.Equal("licence", Symmetric.AesEncryptor.String.Decrypt(cipher, key, new byte[16]));
            Assert.ThrowsAny<CryptographicException>(() => Symmetric.AesEncryptor.String.Decrypt(cipher, new byte[32], new byte[16]));
        }

        [Fact]
        public void GZipRoundTripAndCorruptInput()
        {
            // The ä checks that the text encoding survives the zip and unzip.
            var zipped = GZip.Zip("licence ä data");
            Assert.Equal("licence ä data", GZip.Unzip(zipped));
            // Twelve bytes that are not GZip output must throw. ThrowsAny accepts any type derived
            // from SystemException.
            Assert.ThrowsAny<SystemException>(() => GZip.Unzip(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }));
        }
    }
}

/*
 * Wraps AES encryption that uses a key and IV supplied by the caller. The String and Binary
 * facades forward to the private Encrypt and Decrypt<T>. These set up an AesCryptoServiceProvider,
 * pass data through a CryptoStream over a MemoryStream, and choose a writer or reader helper by
 * the runtime or generic type. The output holds only ciphertext, so decrypting needs the same key
 * and IV that encrypted it.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Caltalix.Ucprobe.Licensing.Shared.Cryptography
{
    /// <summary>
    /// Symmetric
    /// </summary>
    public class Symmetric
    {

        /// <summary>
        /// Bidirectional encription
        /// </summary>
        public static class AesEncryptor
        {
            //https://docs.microsoft.com/en-us/dotnet/standard/security/how-to-use-data-protection
            //http://security.stackexchange.com/questions/20218/how-unique-should-an-aes-initialization-vector-be

            //Example of use
            public static void ExampleOfUse()
            {
                // Only this provider's random 16-byte IV is used; its key is replaced by the
                // 32-byte key below, which selects AES-256.
                var myAesProvider = new AesCryptoServiceProvider();

                byte[] myKey = new byte[32];
                using (var rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(myKey);
                }

                var encryptedStr = AesEncryptor.String.Encrypt("hello", myKey, myAesProvider.IV);
                var decryptedStr = AesEncryptor.String.Decrypt(encryptedStr, myKey, myAesProvider.IV); //".. returns "hello"

                var encryptedArr = AesEncryptor.Binary.Encrypt(new byte[] { 1, 2, 3, 4, 5 }, myKey, myAesProvider.IV);
                var decryptedArr = AesEncryptor.Binary.Decrypt(encryptedArr, myKey, myAesProvider.IV);
            }

            /// <summary>
            /// Creating the provider gives it a fresh random key and IV, which are read out here
            /// for later Encrypt and Decrypt calls.
            /// </summary>
            public static void GenerateRandomKey(out byte[] key, out byte[] iv)
            {
                var aesProvider = new AesCryptoServiceProvider();
                key = aesProvider.Key;
                iv = aesProvider.IV;
            }

            /// <summary>
            /// Specific uses
            /// </summary>
            #region Specific uses

            public static class String
            {
                public static byte[] Encrypt(string plainText, byte[] Key, byte[] IV)
                {
                    return AesEncryptor.Encrypt(plainText, Key, IV);
                }

                public static string Decrypt(byte[] cipherText, byte[] Key, byte[] IV)
                {
                    return Decrypt<string>(cipherText, Key, IV);
                }
            }

            public static class Binary
            {
                public static byte[] Encrypt(byte[] plainText, byte[] Key, byte[] IV)
                {
                    return AesEncryptor.Encrypt(plainText, Key, IV);
                }

                public static byte[] Decrypt(byte[] cipherText, byte[] Key, byte[] IV)
                {
                    return Decrypt<byte[]>(cipherText, Key, IV);
                }
            }
            #endregion


            #region Static methods generic
            /// <summary>
            /// StreamReader decodes as UTF-8 by default, which matches the StreamWriter used in
            /// EncryptToStream, so the text round-trips unchanged.
            /// </summary>
            static string DecryptToString(CryptoStream csDecrypt)
            {
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    return srDecrypt.ReadToEnd();
                }
            }

            static byte[] DecryptToArray(CryptoStream csDecrypt)
            {
                using (BinaryReader srDecrypt = new BinaryReader(csDecrypt))
                {
                    MemoryStream msDecrypt = new MemoryStream();
                    byte[] buffer = new byte[1024];
                    // Reads the decrypted bytes in 1024-byte chunks; a count of 0 means the
                    // CryptoStream has reached the end of the ciphertext.
                    var readBytes = srDecrypt.Read(buffer, 0, buffer.Length);

                    while (readBytes > 0)
                    {
                        msDecrypt.Write(buffer, 0, readBytes);
                        readBytes = srDecrypt.Read(buffer, 0, buffer.Length);
                    }
                    return msDecrypt.ToArray();
                }
            }

            static byte[] EncryptToStream(MemoryStream msEncrypt, CryptoStream csEncrypt, string plainText)
            {
                // Disposing the writer also disposes the CryptoStream, which flushes the final
                // padded block into msEncrypt; ToArray must run after this or the last block is
                // lost.
                using (var swEncrypt = new StreamWriter(csEncrypt))
                {
                    swEncrypt.Write(plainText);
                }
                return msEncrypt.ToArray();
            }

            static byte[] EncryptToStream(MemoryStream msEncrypt, CryptoStream csEncrypt, byte[] plainText)
            {
                using (BinaryWriter swEncrypt = new BinaryWriter(csEncrypt))
                {
                    // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so
                    // DecryptToArray returns exactly the input bytes.
                    swEncrypt.Write(plainText);

                }
                return msEncrypt.ToArray();
            }

            static byte[] Encrypt(object plainText, byte[] Key, byte[] IV)
            {
                // Null and zero-length keys and IVs both raise ArgumentNullException; a non-empty
                // key whose length AES does not accept (anything other than 16, 24 or 32 bytes)
                // throws when it is assigned to aesAlg.Key.
                if (Key == null || Key.Length == 0)
                    throw new ArgumentNullException("Key");
                if (IV == null || IV.Length == 0)
                    throw new ArgumentNullException("IV");

                byte[] retVal;

                using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
                {
                    aesAlg.Key = Key;
                    aesAlg.IV = IV;

                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            // Only byte[] and string inputs are handled, and any other type raises
                            // NotImplementedException; for example "hello" (5 UTF-8 bytes) is
                            // padded to one 16-byte ciphertext block.
                            if (plainText is byte[])
                            {
                                retVal = EncryptToStream(msEncrypt, csEncrypt, (byte[])plainText);
                            }
                            else if (plainText is string)
                            {
                                retVal = EncryptToStream(msEncrypt, csEncrypt, plainText.ToString());
                            }
                            else
                                throw new NotImplementedException();
                        }
                    }
                }
                return retVal;
            }


            static T Decrypt<T>(byte[] cipherText, byte[] Key, byte[] IV)
            {
                // An empty ciphertext is rejected here too; output from Encrypt holds at least one
                // 16-byte block because of padding.
                if (cipherText == null || cipherText.Length == 0)
                    throw new ArgumentNullException("cipherText");
                if (Key == null || Key.Length == 0)
                    throw new ArgumentNullException("Key");
                if (IV == null || IV.Length == 0)
                    throw new ArgumentNullException("IV");


                T retVal = default(T);

                using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
                {
                    aesAlg.Key = Key;
                    aesAlg.IV = IV;

                    var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                    {
                        // The CryptoStream decrypts as the helper reads from it, so a wrong key
                        // usually shows up as a CryptographicException about padding during that
                        // read.
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            if (typeof(T) == typeof(byte[]))
                            {
                                // Convert.ChangeType returns the value unchanged when it already
                                // has type T, so this only makes the cast to the generic T
                                // compile.
                                retVal = (T)Convert.ChangeType(DecryptToArray(csDecrypt), typeof(T));
                            }
                            else if (typeof(T) == typeof(string))
                            {
                                retVal = (T)Convert.ChangeType(DecryptToString(csDecrypt), typeof(T));
                            }
                            else
                                throw new NotImplementedException();
                        }

                    }
                }

                return retVal;
            }
            #endregion
        }
    }
}

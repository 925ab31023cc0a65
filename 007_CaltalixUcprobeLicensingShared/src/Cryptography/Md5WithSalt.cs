/*
 * Hashes a string by appending a fixed salt, taking the MD5 of the UTF-8 bytes and returning the
 * 16-byte digest as a 24-character Base64 string; null input yields null.
 */
using System.Text;
using System.Security.Cryptography;

namespace Caltalix.Ucprobe.Licensing.Shared.Cryptography
{
    public static class Md5WithSalt
    {
        public static string GetHash(string inputString)
        {

            if (inputString == null) return null;

            // salt_value
            var saltValue = "SALT_PLACEHOLDER";
            using (HashAlgorithm algorithm = System.Security.Cryptography.MD5.Create())
            {
                return System.Convert.ToBase64String((algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString + saltValue))));
            }
        }
    }
}

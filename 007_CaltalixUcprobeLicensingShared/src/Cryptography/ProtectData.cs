using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;


namespace Caltalix.Ucprobe.Licensing.Shared.Cryptography
{
    // Remember to add a reference to System.Security
    /// <summary>
    /// Cryptographic class to protect/unprotect with ProtectedData.
    /// </summary>
    public static class ProtectData
    {
        /// <summary>
        /// Protect and Unprotect must use the same entropy. Changing it makes every previously
        /// protected value unreadable.
        /// </summary>
        private static byte[] s_aditionalEntropy = Encoding.UTF8.GetBytes("ENTROPY_PLACEHOLDER");

        /// <summary>
        /// Protect a string with a predefined entropy string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] ProtectString(string data)
        {
            // Null or empty input, or any exception, gives an empty array. A null returned by
            // Protect is passed through as is.
            try
            {
                if (!string.IsNullOrEmpty(data))
                {
                    // Encode string to bytes
                    var bytesData = Encoding.UTF8.GetBytes(data);
                    // Encrypt data
                    return Protect(bytesData);
                }
            }
            catch (Exception ex)
            {
                Definitions.Log_Message("**** ERROR ProtectString : " + ex.Message);
            }

            return new byte[0];
        }

        /// <summary>
        /// Protect an array byte
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Protect(byte[] data)
        {
            // With LocalMachine scope, any account on this machine can unprotect the data, but
            // another machine cannot.
            try
            {
                // Encrypt the data using DataProtectionScope.LocalMachine.
                return System.Security.Cryptography.ProtectedData.Protect(data, s_aditionalEntropy, DataProtectionScope.LocalMachine);
            }
            catch (CryptographicException e)
            {
                Definitions.Log_Message("**** ERROR Protect : Data was not decrypted. An error occurred.");
                Definitions.Log_Message("**** ERROR Protect : " + e.Message);

                // Only CryptographicException is caught and turned into null. Other exception
                // types propagate.
                return null;
            }
        }

        /// <summary>
        /// Unprotect an array to string 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string UnprotectString(byte[] data)
        {
            // On null input, data.Any() throws and the catch below handles it. Null and empty
            // input therefore both give string.Empty.
            try
            {
                // Decrypt the data back to its original string value.
                if (data.Any())
                {
                    // Decrypt the string
                    var bytesData = Unprotect(data);

                    // If Unprotect returned null, GetString throws here and the catch returns an
                    // empty string.
                    return Encoding.UTF8.GetString(bytesData);
                }
            }
            catch (Exception ex)
            {
                Definitions.Log_Message("**** ERROR UnprotectString : " + ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Unprotect an array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Unprotect(byte[] data)
        {
            try
            {
                // Decrypt the data back to its original string value.
                return System.Security.Cryptography.ProtectedData.Unprotect(data, s_aditionalEntropy, DataProtectionScope.LocalMachine);
            }
            catch (CryptographicException e)
            {
                Definitions.Log_Message("**** ERROR Unprotect : Data was not decrypted. An error occurred.");
                Definitions.Log_Message("**** ERROR Unprotect : " + e.Message);

                // Returns null on a cryptographic failure, such as data protected on another
                // machine or with other entropy.
                return null;
            }
        }
    }
}

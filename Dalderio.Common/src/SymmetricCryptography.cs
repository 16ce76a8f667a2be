/*
 * Encrypts a string as UTF-8 bytes with a new T built from the public Key and IV and returns the
 * result as Base64; Decrypt takes the same steps in reverse.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Dalderio.Libraries.Common
{
    /// <summary>
    /// Encrypts strings with the algorithm T; the cipher text travels as Base64.
    /// </summary>
    public class SymmetricCryptography<T> where T : SymmetricAlgorithm, new()
    {
        /// <summary>
        /// Set Key and IV, in sizes T accepts, before either call; each call builds and disposes
        /// its own T, so no cipher state carries over between calls.
        /// </summary>
        public byte[] Key;
        public byte[] IV;

        public string Encrypt(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            using (T algorithm = new T())
            using (ICryptoTransform transform = algorithm.CreateEncryptor(Key, IV))
            {
                return Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (T algorithm = new T())
            using (ICryptoTransform transform = algorithm.CreateDecryptor(Key, IV))
            {
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}

/*
 * Turns a string into Base64 AES ciphertext and back. The key and IV are derived on every call
 * from the fixed pass phrase and salt, so Decrypt reads whatever Encrypt wrote in any run of the
 * program. Decrypt never throws: empty or unreadable input gives an empty string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zalrivex.Skyline.Converter.Common
{
    /// <summary>
    /// Encrypts the connection settings kept in the settings file (AES, Base64 text).
    /// </summary>
    public static class Encryption
    {
        private const string PassPhrase = "Zalrivex.Skyline.Converter";
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SkylineConverterSettings");

        public static string Encrypt(string plainText)
        {
            using (var aes = CreateAes())
            using (var output = new MemoryStream())
            {
                // The CryptoStream is closed before ToArray so that its final padded block reaches
                // output; reading output inside this block would miss that block.
                using (var stream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    // A null plaintext is encrypted as the empty string.
                    byte[] bytes = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                    stream.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>
        /// An empty or unreadable value decrypts to empty, so callers fall back to the plain setting.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }
            try
            {
                using (var aes = CreateAes())
                using (var input = new MemoryStream(Convert.FromBase64String(cipherText)))
                using (var stream = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static Aes CreateAes()
        {
            var aes = Aes.Create();
            // PBKDF2 with 1000 iterations; the 16 IV bytes follow the 32 key bytes in the same
            // derived stream, so both are the same on every call.
            using (var key = new Rfc2898DeriveBytes(PassPhrase, Salt, 1000))
            {
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
            }
            return aes;
        }
    }
}

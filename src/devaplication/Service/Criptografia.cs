/*
 * Symmetric AES encryption of strings to Base64 and back, using a key built from the "Chave" app
 * setting.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace devaplication.Service
{
    public static class Criptografia
    {
        /// <summary>
        /// Initialized once per process; the UTF-8 byte length of the setting must be 16, 24 or 32,
        /// or assigning aes.Key throws.
        /// </summary>
        private static readonly byte[] Chave = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["Chave"]);

        private static SymmetricAlgorithm Algoritmo()
        {
            var aes = Aes.Create();
            aes.Key = Chave;
            // A fixed IV makes equal inputs always produce equal outputs, which Decrypt relies on.
            aes.IV = new byte[16];
            return aes;
        }

        public static string Encrypt(string texto)
        {
            var bytes = Encoding.UTF8.GetBytes(texto);
            using (var aes = Algoritmo())
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
        }

        public static string Decrypt(string texto)
        {
            // Non-Base64 input throws FormatException; data from another key usually fails on
            // padding.
            var bytes = Convert.FromBase64String(texto);
            using (var aes = Algoritmo())
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }
}

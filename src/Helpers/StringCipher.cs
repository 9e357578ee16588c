using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MobileApp.Helpers
{
    /// <summary>
    /// The portal's QR payload: base64 of a 16-byte salt, a 16-byte IV and the AES-CBC cipher text of
    /// the UTF-8 text, with a 256-bit key derived from the pass phrase (PBKDF2, 1000 rounds).
    /// </summary>
    public static class StringCipher
    {
        private const int SaltSize = 16;
        private const int Iterations = 1000;

        public static bool IsBase64(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length % 4 != 0) return false;
            try
            {
                Convert.FromBase64String(text);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            var all = Convert.FromBase64String(cipherText);
            var salt = new byte[SaltSize];
            var iv = new byte[SaltSize];
            Array.Copy(all, 0, salt, 0, SaltSize);
            Array.Copy(all, SaltSize, iv, 0, SaltSize);
            using (var key = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
            using (var aes = Aes.Create())
            {
                aes.Key = key.GetBytes(32);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                using (var stream = new MemoryStream(all, 2 * SaltSize, all.Length - 2 * SaltSize))
                using (var crypto = new CryptoStream(stream, decryptor, CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }
    }
}

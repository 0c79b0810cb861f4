using System;
using System.Security.Cryptography;
using System.Text;

namespace SmartKey
{
    /// <summary>
    /// The phrase encryption of the SmartK page: AES in CBC mode with a new random IV for each
    /// phrase, kept in front of the ciphertext, and the whole written as base64 so that an INI
    /// value can hold it.
    /// </summary>
    public static class AES
    {
        #region -> Encrypt(string text, byte[] key)
        public static string Encrypt(string text, byte[] key)
        {
            //------------------------------------------------------------------
            //- Encrypt(string text, byte[] key)
            //------------------------------------------------------------------
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] data = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, data, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, data, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(data);
                }
            }
        }
        #endregion

        #region -> Decrypt(string text, byte[] key)
        /// <summary>
        /// The reverse of Encrypt. Another key than the one that encrypted the text throws a
        /// CryptographicException, or rarely gives other text.
        /// </summary>
        public static string Decrypt(string text, byte[] key)
        {
            //------------------------------------------------------------------
            //- Decrypt(string text, byte[] key)
            //------------------------------------------------------------------
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                aes.Key = key;
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
        #endregion
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace Belritia.Crypt
{
    /// <summary>
    /// AES-256 in CBC mode with a key derived from the shared secret. The result is base64 of a
    /// random IV followed by the cipher text, so the same data encrypts differently every time.
    /// </summary>
    public class Crypt
    {
        public static string Encrypt(string data, string secret)
        {
            using (Aes aes = create(secret))
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(data);
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string data, string secret)
        {
            using (Aes aes = create(secret))
            {
                byte[] all = Convert.FromBase64String(data);
                byte[] iv = new byte[16];
                Buffer.BlockCopy(all, 0, iv, 0, iv.Length);
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(all, iv.Length, all.Length - iv.Length), iv);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private static Aes create(string secret)
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(secret));
            return aes;
        }
    }
}

/*
 * Seals data under a phrase and opens it again. Encrypt draws a random salt, derives AES and HMAC
 * keys from phrase and salt, encrypts, and appends an HMAC-SHA256 over salt and cipher text.
 * Decrypt reads the salt from the front, derives the same keys, checks the HMAC, and only then
 * decrypts. The string overloads wrap the byte versions with UTF-8 and Base64, and the stored salt
 * is all that links the two calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SignedSealedAndDelivered
{
    /// <summary>
    /// Seals every field and segment of a vault: AES keyed from the phrase through Rfc2898DeriveBytes
    /// with a fresh salt, followed by an HMAC, so a wrong phrase or altered data raises
    /// CryptographicException. Strings are carried as Base64.
    /// </summary>
    internal static class Encryption
    {
        const int SALTSIZE = 16;
        const int MACSIZE = 32;

        internal static string Encrypt(string text, string phrase)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(text), phrase));
        }

        internal static string Decrypt(string text, string phrase)
        {
            return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(text), phrase));
        }

        /// <summary>
        /// Returns the salt, the cipher text and the HMAC-SHA256 of both, in that order
        /// </summary>
        internal static byte[] Encrypt(byte[] data, string phrase)
        {
            // A new salt on each call gives new keys and a new IV, so the same data and phrase
            // seal to different bytes every time.
            byte[] salt = new byte[SALTSIZE];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            byte[] keys = DeriveKeys(phrase, salt);
            byte[] sealedData;
            using (Aes aes = CreateAes(keys))
            {
                sealedData = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
            }
            byte[] result = new byte[SALTSIZE + sealedData.Length + MACSIZE];
            Buffer.BlockCopy(salt, 0, result, 0, SALTSIZE);
            Buffer.BlockCopy(sealedData, 0, result, SALTSIZE, sealedData.Length);
            // The MAC is taken over the salt and cipher text already copied into result, so it
            // must follow both copies, and it fills the last 32 bytes. For example, a 5-byte input
            // pads to one 16-byte AES block, giving 16 + 16 + 32 = 64 bytes.
            Buffer.BlockCopy(Mac(keys, result, SALTSIZE + sealedData.Length), 0, result, SALTSIZE + sealedData.Length, MACSIZE);
            return result;
        }

        internal static byte[] Decrypt(byte[] data, string phrase)
        {
            // 64 bytes is the shortest output Encrypt produces: a salt, one AES block and a MAC.
            if (data.Length < SALTSIZE + MACSIZE + 16)
            {
                throw new CryptographicException("The data is too short to have been encrypted");
            }
            byte[] salt = new byte[SALTSIZE];
            Buffer.BlockCopy(data, 0, salt, 0, SALTSIZE);
            byte[] keys = DeriveKeys(phrase, salt);
            int length = data.Length - MACSIZE;
            byte[] mac = Mac(keys, data, length);
            // OR-ing the XOR of each byte pair leaves zero only when all 32 bytes match, and the
            // loop reads every byte rather than stopping at the first difference.
            int difference = 0;
            for (int i = 0; i < MACSIZE; i++)
            {
                difference |= mac[i] ^ data[length + i];
            }
            if (difference != 0)
            {
                throw new CryptographicException("The phrase is wrong or the data has been altered");
            }
            using (Aes aes = CreateAes(keys))
            {
                // The cipher text lies between salt and MAC: for 64 bytes, length is 32, so 16
                // bytes are decrypted from offset 16.
                return aes.CreateDecryptor().TransformFinalBlock(data, SALTSIZE, length - SALTSIZE);
            }
        }

        /// <summary>
        /// 32 bytes of AES key, 16 of IV and 32 of HMAC key
        /// </summary>
        private static byte[] DeriveKeys(string phrase, byte[] salt)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(phrase), salt, 1000))
            {
                return derive.GetBytes(80);
            }
        }

        private static Aes CreateAes(byte[] keys)
        {
            Aes aes = Aes.Create();
            // Bytes 0-31 become the key and 32-47 the IV, while Mac takes 48-79, so the 80 derived
            // bytes are used without overlap.
            aes.Key = Copy(keys, 0, 32);
            aes.IV = Copy(keys, 32, 16);
            return aes;
        }

        private static byte[] Mac(byte[] keys, byte[] data, int count)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Copy(keys, 48, MACSIZE)))
            {
                return hmac.ComputeHash(data, 0, count);
            }
        }

        private static byte[] Copy(byte[] source, int offset, int count)
        {
            byte[] part = new byte[count];
            Buffer.BlockCopy(source, offset, part, 0, count);
            return part;
        }
    }
}

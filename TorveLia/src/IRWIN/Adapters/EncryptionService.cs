/*
 * Encrypts a string into one self-describing byte array and reverses it. Encryption first draws a
 * random 48-byte header holding two salts and an IV. It then derives the AES key from cryptKey
 * with the first salt and the HMAC key from authKey with the second salt, and appends a tag
 * computed over the header and the ciphertext. Decryption reads the same salts back out of the
 * array, checks the length and the tag, and only then decrypts. Each call runs two PBKDF2
 * derivations of 10000 iterations.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TorveLia.IRWIN.Adapters
{
    /// <summary>Encrypt-then-MAC of strings (AES-256-CBC, HMAC-SHA256, keys by PBKDF2 from the two key strings): cryptSalt(16) | authSalt(16) | IV(16) | ciphertext | tag(32).</summary>
    public class EncryptionService
    {
        private const int SaltSize = 16;
        private const int BlockSize = 16;
        private const int KeySize = 32;
        private const int TagSize = 32;
        private const int Iterations = 10000;
        /// <summary>
        /// 16 + 16 + 16 = 48 bytes, laid out as crypt salt at offset 0, auth salt at 16 and IV at
        /// 32.
        /// </summary>
        private const int HeaderSize = SaltSize + SaltSize + BlockSize;

        private readonly string cryptKey;
        private readonly string authKey;

        public EncryptionService(string cryptKey, string authKey)
        {
            if (string.IsNullOrEmpty(cryptKey)) throw new ArgumentException("The encryption key is empty.", nameof(cryptKey));
            if (string.IsNullOrEmpty(authKey)) throw new ArgumentException("The authentication key is empty.", nameof(authKey));

            this.cryptKey = cryptKey;
            this.authKey = authKey;
        }

        public byte[] EncryptStringToByteArray(string plainText)
        {
            if (plainText == null) throw new ArgumentNullException(nameof(plainText));

            // A single random draw fills both salts and the IV.
            byte[] header = new byte[HeaderSize];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(header);
            }

            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            byte[] cipher;
            using (Aes aes = CreateAes(header))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }

            // For example, 5 bytes of UTF-8 are padded by PKCS7 to 16 bytes of ciphertext, giving
            // 48 + 16 + 32 = 96 bytes.
            byte[] result = new byte[HeaderSize + cipher.Length + TagSize];
            Buffer.BlockCopy(header, 0, result, 0, HeaderSize);
            Buffer.BlockCopy(cipher, 0, result, HeaderSize, cipher.Length);
            // The header must already be copied in, because ComputeTag reads the auth salt from
            // result itself. The tag covers every byte before the last 32.
            byte[] tag = ComputeTag(result, result.Length - TagSize);
            Buffer.BlockCopy(tag, 0, result, result.Length - TagSize, TagSize);

            return result;
        }

        public string DecryptByteArrayToString(byte[] encrypted)
        {
            if (encrypted == null) throw new ArgumentNullException(nameof(encrypted));

            // A 96-byte input leaves 16 bytes of ciphertext and passes. A 90-byte input leaves 10
            // and is rejected, as is any input shorter than 64 bytes.
            int cipherLength = encrypted.Length - HeaderSize - TagSize;
            if (cipherLength < BlockSize || cipherLength % BlockSize != 0)
            {
                throw new CryptographicException("The encrypted data has an invalid length.");
            }

            byte[] tag = ComputeTag(encrypted, encrypted.Length - TagSize);
            // OR-ing the XOR of every byte pair compares all 32 bytes without stopping at the
            // first mismatch. As a result, the time taken does not depend on where the tags
            // differ.
            int difference = 0;
            for (int i = 0; i < TagSize; i++)
            {
                difference |= tag[i] ^ encrypted[encrypted.Length - TagSize + i];
            }
            if (difference != 0)
            {
                throw new CryptographicException("The encrypted data failed authentication.");
            }

            // The salt and IV are read from the first 48 bytes of the input, and this runs only
            // after the tag has matched.
            using (Aes aes = CreateAes(encrypted))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] plain = decryptor.TransformFinalBlock(encrypted, HeaderSize, cipherLength);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private Aes CreateAes(byte[] header)
        {
            byte[] iv = new byte[BlockSize];
            Buffer.BlockCopy(header, SaltSize + SaltSize, iv, 0, BlockSize);

            Aes aes = Aes.Create();
            aes.KeySize = KeySize * 8;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // The crypt key uses the salt at offset 0. ComputeTag passes SaltSize, so the auth key
            // uses the salt at offset 16.
            aes.Key = DeriveKey(cryptKey, header, 0);
            aes.IV = iv;
            return aes;
        }

        private byte[] ComputeTag(byte[] data, int count)
        {
            using (HMACSHA256 hmac = new HMACSHA256(DeriveKey(authKey, data, SaltSize)))
            {
                return hmac.ComputeHash(data, 0, count);
            }
        }

        private static byte[] DeriveKey(string key, byte[] header, int saltOffset)
        {
            byte[] salt = new byte[SaltSize];
            Buffer.BlockCopy(header, saltOffset, salt, 0, SaltSize);

            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(key, salt, Iterations))
            {
                return pbkdf2.GetBytes(KeySize);
            }
        }
    }
}

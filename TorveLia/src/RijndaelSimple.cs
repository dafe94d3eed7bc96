/*
 * Encrypts text to base64 and decrypts it back with Rijndael in CBC mode. Both directions go
 * through CreateCipher, which derives the key from the pass phrase, salt, hash name and iteration
 * count and takes the IV from initVector. Decrypt only returns the original text when all six of
 * these values match those used to encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TorveLia
{
    /// <summary>
    /// Rijndael CBC encryption of text to base64 and back, with a key derived from a pass phrase.
    /// </summary>
    public static class RijndaelSimple
    {
        public static string Encrypt(string plainText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (ICryptoTransform encryptor = CreateCipher(passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize, true))
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // Writes the final padded block; without it the last partial block would be
                    // missing from the output. The CryptoStream is closed before ToArray reads the
                    // bytes.
                    cryptoStream.FlushFinalBlock();
                }
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            // Throws FormatException on text that isn't valid base64.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            using (ICryptoTransform decryptor = CreateCipher(passPhrase, saltValue, hashAlgorithm, passwordIterations, initVector, keySize, false))
            using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            using (StreamReader reader = new StreamReader(cryptoStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static ICryptoTransform CreateCipher(string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize, bool encrypt)
        {
            // The IV must match the block size, 16 bytes by default, so initVector needs 16 ASCII
            // characters; ASCII encoding turns any non-ASCII character into '?'.
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            byte[] keyBytes;
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations))
            {
                // keySize is in bits, so 256 yields a 32-byte key; Rijndael accepts 128, 192 or
                // 256.
                keyBytes = password.GetBytes(keySize / 8);
            }
            using (RijndaelManaged symmetricKey = new RijndaelManaged())
            {
                symmetricKey.Mode = CipherMode.CBC;
                return encrypt ? symmetricKey.CreateEncryptor(keyBytes, initVectorBytes) : symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            }
        }
    }
}

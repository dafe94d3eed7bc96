using System;
using System.Security.Cryptography;
using System.Text;

namespace LORNEVO
{
    /// <summary>
    /// One-way encoding of passwords as they are stored: SHA-256 of the UTF-8 text, in base64.
    /// </summary>
    public static class Security
    {
        public static string Encrypt(string sPlain)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(sPlain ?? "")));
        }
    }
}

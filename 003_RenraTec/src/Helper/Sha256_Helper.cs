/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns the digest as 64 lowercase hex
 * characters.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace RenraTec.Helper
{
    public static class Sha256_Helper
    {
        public static string ToSha256(string password)
        {
            var encoder = new UTF8Encoding();
            var sha256Hasher = System.Security.Cryptography.SHA256.Create();

            byte[] hashedDataBytes = encoder.GetBytes(password);
            return ByteArrayToString(sha256Hasher.ComputeHash(hashedDataBytes));
        }

        /// <summary>
        /// Formats each byte as two lowercase hex digits, so 0x0A becomes "0a".
        /// </summary>
        private static String ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }
    }
}

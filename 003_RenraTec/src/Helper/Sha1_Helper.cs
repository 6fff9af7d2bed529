/*
 * Computes SHA-1 digests of a file or a byte array as 40 uppercase hex characters. The MD5 and
 * SHA-256 helpers return lowercase, so compare case-insensitively when mixing them.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenraTec.Helper
{
    public static class Sha1_Helper
    {
        public static string SHA1CHecksum(string filename)
        {
            string retr = "";

            // A missing file returns an empty string instead of throwing, so an empty result means
            // no file was hashed.
            if (File.Exists(filename))
            {
                // The hash is computed by reading the buffered stream in blocks, so the whole file
                // is never loaded into memory at once.
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                using (BufferedStream bs = new BufferedStream(fs))
                using (SHA1Managed sha1 = new SHA1Managed())
                {
                    byte[] hash = sha1.ComputeHash(bs);
                    StringBuilder formatted = new StringBuilder(2 * hash.Length);
                    foreach (byte b in hash)
                    {
                        formatted.AppendFormat("{0:X2}", b);
                    }
                    retr = formatted.ToString();
                }
            }

            return retr;
        }

        /// <summary>
        /// A null array makes ComputeHash throw. An empty array still yields a 40-character digest.
        /// </summary>
        public static string SHA1CHecksum(byte[] bytes)
        {
            string retr = "";

            using (SHA1Managed sha1 = new SHA1Managed())
            {
                byte[] hash = sha1.ComputeHash(bytes);
                StringBuilder formatted = new StringBuilder(2 * hash.Length);
                foreach (byte b in hash)
                {
                    formatted.AppendFormat("{0:X2}", b);
                }
                retr = formatted.ToString();
            }

            return retr;
        }
    }
}

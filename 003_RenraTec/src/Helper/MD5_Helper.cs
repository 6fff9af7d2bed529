/*
 * Hashes a file's bytes with MD5 and returns the digest as 32 lowercase hex characters.
 * File.OpenRead throws if the file cannot be opened.
 */
using System;
using System.IO;


namespace RenraTec.Helper
{
    public static class  MD5_Helper
    {
        public static string MD5Checksum(string filename)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                }
            }
        }
    }
}

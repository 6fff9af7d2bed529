/*
 * Extension method that returns a file's SHA-1 checksum by passing its full path to
 * Sha1_Helper.SHA1CHecksum.
 */
using System.IO;
using System.Security.Cryptography;

namespace RenraTec.Helper
{
    public static class FileInfo_Helper
    {
        public static string ComputeSHA1Checksum(this FileInfo fileinfo)
        {
            return Sha1_Helper.SHA1CHecksum(fileinfo.FullName);
        }
    }
}

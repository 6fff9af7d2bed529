/*
 * Compresses a string to gzip bytes via UTF-8 and decompresses gzip bytes back to a UTF-8 string.
 * GUnzip returns null when decompression fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Compression;
using System.IO;

namespace RenraTec.Helper
{
    public class GZip
    {
        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0, writing only the count actually read.
        /// </summary>
        public static void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }
        public static byte[] GZipCompress(string str)
        {
            using (var msi = new MemoryStream(Encoding.UTF8.GetBytes(str)))
            using (var mso = new MemoryStream())
            {
                // Disposing gs before ToArray flushes the last block and the gzip footer. ToArray
                // still works after the MemoryStream has been closed.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    msi.CopyTo(gs);
                }
                return mso.ToArray();
            }
        }

        public static string GUnzip(string someString)
        {
            // The string is turned into bytes with ASCII encoding, so only characters 0-127 keep
            // their byte values.
            return GUnzip(Encoding.ASCII.GetBytes(someString));
        }

        public static string GUnzip(byte[] bytes)
        {
            try
            {
                using (var msi = new MemoryStream(bytes))
                using (var mso = new MemoryStream())
                {
                    using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                        gs.CopyTo(mso);

                    return Encoding.UTF8.GetString(mso.ToArray());
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a stream that is not in gzip format, ends in null rather
                // than a thrown error.
                return null;
            }
        }

        /// <summary>
        /// Round-trips a repetitive sample string; the results are neither checked nor printed.
        /// </summary>
        static void Main(string[] args)
        {
            var compressed = GZipCompress("StringStringStringStringStringStringStringStringStringStringStringStringStringString");
            var uncompressed = GUnzip(compressed);
        }
    }
}

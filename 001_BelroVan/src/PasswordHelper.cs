/*
 * Hashes a string with SHA-256 over its UTF-8 bytes and returns the 64-character uppercase hex
 * digest with no separators.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace BelroVan
{
    public static class PasswordHelper
    {
        public static string sha256hash(string Password)
        {

            string returnValue = BitConverter.ToString(new
            SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes(Password))).Replace("-", "");

            return returnValue;
        }

    }
}

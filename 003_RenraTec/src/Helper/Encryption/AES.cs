/*
 * Encrypts a string with AES-256 into a text token, and decrypts such tokens back, rejecting any
 * whose decrypted prefix fails the salt check. EncryptString puts a UTC-timestamp salt from
 * GetSalt in front of the plaintext. It encrypts that with a key cut from the caller's key string
 * and a fresh random IV, and returns the Base64 IV and Base64 ciphertext joined by a hyphen.
 * DecryptString splits the token at that hyphen, decrypts it, and strips the salt once
 * IsThisSaltValid accepts it. GetSalt stores its latest result in a static field that
 * GetSaltLength reads, so the expected salt length comes from the most recent salt built in this
 * process.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RenraTec.Helper.Encryption
{
    public static class AES
    {

        /// <summary>
        /// Holds the salt most recently built by GetSalt and is shared by every caller in the
        /// process; its length is the salt length DecryptString and IsThisSaltValid expect. It
        /// stays empty until the first GetSalt call.
        /// </summary>
        private static string latestSalt = string.Empty;

        public static string EncryptString(string privateKey, string StringToEncrypt)
        {

            // AES-256 encryption of string, result returned as base64 encoded, extra generated IV is 
            // concatinated to the encryption string
            try
            {
                String resultString;
                using (var aes = new AesCryptoServiceProvider())
                {
                    // IV must be consistent on encrypt/decrypt so we return the string
                    // as part of te encrypted result - we'll read it in back in below
                    aes.GenerateIV();
                    var ivstring = Convert.ToBase64String(aes.IV);


                    // Setting KeySize to 256 and generating a key makes aes.Key 32 bytes long;
                    // that length only decides how many characters of privateKey are taken below,
                    // and the generated key itself is replaced.
                    aes.KeySize = 256;
                    aes.GenerateKey();

                    // This is the private key that must work consistently
                    var Key = privateKey;
                    // The first aes.Key.Length characters of privateKey are UTF-8 encoded to form
                    // the key, so 32 ASCII characters give the 32 key bytes; a shorter key string
                    // makes Substring throw, which ends in the catch below.
                    var KeyFrom64 = Encoding.UTF8.GetBytes(Key.Substring(0, aes.Key.Length));
                     aes.Key = KeyFrom64;
                     
                    var KeyAs64 = Convert.ToBase64String(aes.Key);


                    // The salt goes in front of the plaintext so DecryptString can check it and
                    // cut it off; calling GetSalt here also updates latestSalt.
                    var versionWithTimestampinFront = Encoding.UTF8.GetBytes(GetSalt() + StringToEncrypt);

                    var encr = aes.CreateEncryptor();
                    var encryptedbytes = encr.TransformFinalBlock(versionWithTimestampinFront, 0, versionWithTimestampinFront.Length);
                    resultString = Convert.ToBase64String(encryptedbytes);

                    // Token layout is Base64(IV) + "-" + Base64(ciphertext); Base64 output never
                    // contains '-', so the first hyphen always marks the end of the IV.
                    return (ivstring + "-" + resultString);
                }


            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception with the original message and that
                // exception's own inner exception, not the caught exception itself.
                throw new Exception(e.Message, e.InnerException);
            }


        }
        public static string DecryptString(string privateKey, string StringToDecrypt)
        {
            try
            {
                // A token with no '-' gives -1 here, and the Substring call then throws into the
                // catch below.
                var InitalVectorEndsAt = StringToDecrypt.IndexOf("-");

                var InitalVector = StringToDecrypt.Substring(0, InitalVectorEndsAt);

                var encryptionsaltandencryptedStringContentOffset = StringToDecrypt.Substring(InitalVectorEndsAt+1,StringToDecrypt.Length-InitalVector.Length-1);

                var IV = InitalVector;
                // Removing the IV and its hyphen leaves just the Base64 ciphertext, since no
                // hyphen can occur inside it.
                var crypt = StringToDecrypt.Replace(InitalVector+"-", ""); // Remainder of string (base64)

                var Key = privateKey;

                string result = string.Empty;
                using (var aes = new AesCryptoServiceProvider())
                {
                    var ivfrom64 = Convert.FromBase64String(IV);
                    // The key is derived as in EncryptString, from the first characters of
                    // privateKey up to the fresh provider's key length, so the same key string
                    // gives the same key bytes.
                    var keyFrom64 = Encoding.UTF8.GetBytes(Key.Substring(0, aes.Key.Length));
                    var encryptedBytes = Convert.FromBase64String(crypt);
                    var encr = aes.CreateDecryptor(keyFrom64, ivfrom64);
                    var decryptedbytes = encr.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                    result=Encoding.UTF8.GetString(decryptedbytes);

                    // If nothing has been encrypted in this process yet, GetSaltLength first calls
                    // GetSalt so that latestSalt has a length.
                    var saltLength = GetSaltLength();
                    // Decrypted text shorter than the salt length makes Substring throw, and the
                    // catch rethrows it.
                    var isThisSaltValid = IsThisSaltValid(result.Substring(0, saltLength));
                    if (isThisSaltValid)
                    {
                        // now remove the salt
                        result = result.Substring(saltLength, result.Length - saltLength);

                    }
                    else
                    {
                        throw new Exception("Error V9mTbUqJy7kk3Z6mUT Encryption decoding failed. Perhaps wrong Key/Version?");
                    }


                }

                return result;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }
            
        }

        
        /// <summary>
        /// Builds the salt from the current UTC time formatted by Date.YYYYMMDD_HHMMSS plus a fixed
        /// suffix, then stores it in latestSalt and returns it.
        /// </summary>
        public static string GetSalt()
        {

            latestSalt = Date.YYYYMMDD_HHMMSS(DateTime.UtcNow) + "SALT_PLACEHOLDER_VALUE0";
             return latestSalt;

        }

        public static int GetSaltLength()
        {

            if (String.IsNullOrEmpty(latestSalt))
            {
                GetSalt();
            }

            return latestSalt.Length;

        }

        /// <summary>
        /// A salt passes only if it contains the fixed suffix, has the same length as latestSalt,
        /// has '_' at index 8, and its first 20 characters parse with
        /// Date.ParseYYYYMMDD_HHMMSSString. Any exception, such as one from a null or too short
        /// string, gives false.
        /// </summary>
        private static bool IsThisSaltValid(string SuppliedSalt)
        {
            try {
                if (
                    !SuppliedSalt.Contains("SALT_PLACEHOLDER_VALUE0") ||
                    SuppliedSalt.Length != GetSaltLength() ||
                    SuppliedSalt.Substring(8, 1) != "_"
                )
                { return false; }

                // check it is parsable as YYYYMMDD
                Date.ParseYYYYMMDD_HHMMSSString(SuppliedSalt.Substring(0, 20));
                return true;
            } catch ( Exception e)
            {
                return false;
            }
            
        }


    }
}

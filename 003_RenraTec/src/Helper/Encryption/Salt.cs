/*
 * Builds and checks timestamped salts chosen by a key/version name. GetSalt knows two versions,
 * while GetSaltLength and IsThisSaltValid accept only "Dravinix_V01" and throw for any other name.
 * Both versions build the salt the same way: the current UTC time formatted by
 * Date.YYYYMMDD_HHMMSS, followed by a fixed suffix. A V01 salt passes the check only if its length
 * is exactly 38.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RenraTec.Helper.Encryption
{
    public static class Salt
    {

        // List required versions of the salt here such as "Dravinix_V01"
        public static string GetSalt(string KeyAndVersion)
        {
            // Names are matched exactly and case-sensitively, and an unknown name throws instead
            // of falling back to a default salt.
            if (KeyAndVersion == "Dravinix_V01")
            {
                return DravinixSalt_V01();
            } else if (KeyAndVersion == "Dravinix_V02")
            {
                return DravinixSalt_V02();
            }
            else
            {
                throw new Exception("Error 7Nzeo336dwuvv9Y3i6 Incorrect Key/Version Supplied: " + KeyAndVersion);
            }
        }




        // List required versions of the salt here such as "Dravinix_V01"
        public static int GetSaltLength(string KeyAndVersion)
        {
            if (KeyAndVersion == "Dravinix_V01")
            {
                return (38);
            }
            else
            {
                throw new Exception("Error OR8An63JIye9bw856Y Incorrect Key/Version Supplied: " + KeyAndVersion);
            }
        }



        // CORE DRAVINIX V01 SALT
        private static string DravinixSalt_V01()
        {
            return Date.YYYYMMDD_HHMMSS(DateTime.UtcNow) + "SALT_PLACEHOLDER_VALUE0";
        }


        // CORE DRAVINIX V02 SALT
        private static string DravinixSalt_V02()
        {

            // Writes a timestamped line naming this method, then returns a salt of the same form
            // as V01.
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": asdf");


            return Date.YYYYMMDD_HHMMSS(DateTime.UtcNow) + "SALT_PLACEHOLDER_VALUE0";
        }

        public static bool IsThisSaltValid(string KeyAndVersion, string SuppliedSalt)
        {
            if (KeyAndVersion == "Dravinix_V01")
            {
                return DravinixValidSaltCheck_V01(SuppliedSalt);
            }
            else
            {
                throw new Exception("Error T6mjCEwvcns6o9G8ci Incorrect Key/Version Supplied: " + KeyAndVersion);
            }
        }



        /// <summary>
        /// Returns false unless the salt contains the fixed suffix, is exactly
        /// GetSaltLength("Dravinix_V01") characters long, has '_' at index 8, and its first 20
        /// characters parse with Date.ParseYYYYMMDD_HHMMSSString. A null or shorter string throws
        /// inside the try, which also gives false.
        /// </summary>
        private static bool DravinixValidSaltCheck_V01(string SuppliedSalt)
        {
            try
            {
                if (
                    !SuppliedSalt.Contains("SALT_PLACEHOLDER_VALUE0") ||
                    SuppliedSalt.Length != GetSaltLength("Dravinix_V01") ||
                    SuppliedSalt.Substring(8, 1) != "_"
                )
                { return false; }

                // check it is parsable as YYYYMMDD
                Date.ParseYYYYMMDD_HHMMSSString(SuppliedSalt.Substring(0, 20));
                return true;
            }
            catch (Exception e)
            {
                return false;
            }

        }



        private static bool DravinixValidSaltCheck_V02(string SuppliedSalt)
        {

            try
            {
                if (
                    !SuppliedSalt.Contains("SALT_PLACEHOLDER_VALUE0") ||
                    SuppliedSalt.Length != GetSaltLength("Dravinix_V01") ||
                    SuppliedSalt.Substring(8, 1) != "_"
                )
                { return false; }

                // check it is parsable as YYYYMMDD
                Date.ParseYYYYMMDD_HHMMSSString(SuppliedSalt.Substring(0, 20));
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }



    }




}

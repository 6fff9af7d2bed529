using System;
using System.Text;
using System.IO;

namespace RenraTec.Helper
{
    public static class Base64
    {
        public static string Base64FromFile(string filename)
        {
            if (File.Exists(filename) == true)
            {
                string base64String = Convert.ToBase64String(File.ReadAllBytes(filename));
                return base64String;
            }
            return "FileDoesNotExist. Filename is " + filename;
        }

        public static bool Base64ToFile(string base64String, string filename)
        {
            return Base64ToFile(base64String, filename, false);
        }

        public static bool Base64ToFile(string base64String, string filename, bool overwrite)
        {
            try
            {
                byte[] data = Convert.FromBase64String(base64String);
                FilePaths_Helper.MakeFoldersIfTheyDontExist(filename);
                bool exists = File.Exists(filename);
                if (exists == true)
                {
                    if (overwrite == true)
                    {
                        File.Delete(filename);
                        File.WriteAllBytes(filename, data);
                    }
                }
                else
                {
                    File.WriteAllBytes(filename, data);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// To Serialize and convert this string back into an object use BinaryFormatter:
        /// To serialize:
        /// serialize the stream by turning it into a byte array, then 
        /// BinaryFormatter  convert the byte array to a string with System.Convert.ToBase64String.
        /// to de-serialize:
        /// turn the base64 string back into a byte array with Convert.FromBase64String(), 
        /// then create a memory stream from the byte array and pass it to BinaryFormatter's deserialize method.
        /// 
        /// To use this as a string value, call
        /// Base64.ObjectToString(obj)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ObjectToString(object obj)
        {
            using (var memoryStream = new MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(memoryStream, obj);
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// To Serialize and convert this string back into an object use BinaryFormatter:
        /// To serialize:
        /// serialize the stream by turning it into a byte array, then 
        /// BinaryFormatter  convert the byte array to a string with System.Convert.ToBase64String.
        /// to de-serialize:
        /// turn the base64 string back into a byte array with Convert.FromBase64String(), 
        /// then create a memory stream from the byte array and pass it to BinaryFormatter's deserialize method.
        /// 
        /// To uses this as a string value, call
        /// Base64.StringToObject(stringsomeobjectBase64encoded)
        /// </summary>
        /// <param name="base64String"></param>
        /// <returns></returns>
        public static object StringToObject(string base64String)
        {
            byte[] byteArray = Convert.FromBase64String(base64String);
            using (var memoryStream = new MemoryStream(byteArray, 0, byteArray.Length))
            {
                // Needed for .net core
                memoryStream.Write(byteArray, 0, byteArray.Length);
                memoryStream.Position = 0;
                var obj = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(memoryStream);
                return obj;
            }
        }

        /// <summary>
        /// Use the Base 64 encoder incase anything is weird or like partnerids
        /// In c#, using System.Text.Encoding;  System.Text.Encoding.UTF8.GetBytes(s)
        /// converts a string (s) into a byte array, and in Base64.ToBase64String it just converts the byte array to base64.
        /// Convert.ToBase64String will just return the input for strings containing extended characters.  
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string StringToBase64(string s)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s));
        }

        /// <summary>
        /// To decode a Base64 encoded string i think you'd say
        /// byte[] bytes = System.Convert.FromBase64String(s)
        /// string decoded = System.Text.Encoding.UTF8.GetString(bytes)
        /// If Base64 strings aren't generated from text stings fromBase64String would return a byte array that may
        /// not decode to an expected string.
        /// Use the Base 64 encoder incase anything is weird or like partnerids
        /// </summary>
        /// <param name="base64String"></param>
        /// <returns></returns>
        public static string Base64ToString(string base64String)
        {
            byte[] byteArray = Convert.FromBase64String(base64String);
            return System.Text.Encoding.UTF8.GetString(byteArray);
        }

    }
}

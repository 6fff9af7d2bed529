using System;
using System.IO;
using System.Linq;

namespace RenraTec.Helper
{
    public class FileNameCompatibility
    {
        /// <summary>
        /// Only '%' is replaced; all other characters pass through unchanged.
        /// </summary>
        public static string MakeThisFileNameAcceptableToKMLMarkup(string filename)
        {
            return filename.Replace("%", "Percent");
        }

        /// <summary>
        /// Given a filename, this fixes it up so it's valid for any operating system, namely Windows and UNIX.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string MakeThisFileNameAcceptableToAllOperatingSystems(string filename)
        {
            string result = filename;
            // Full filepaths can be up to 255 chars with the default setup, any characters above this length are cut off when displayed in Windows Explorer.
            // http://www.fileinfo.com/help/file_path_length_too_long
            int maxLength = 260;
            maxLength = 255;
            // Cuts the middle of the name and keeps the extension, e.g. a 300-char "x….txt"
            // becomes 251 chars of name plus ".txt", 255 in all.
            if (result.Length > maxLength)
            {
                int extnlength = Path.GetExtension(result).Length;
                result = result.Substring(0, maxLength - extnlength) + result.Substring(result.Length - extnlength);
            }

            // Path separators are replaced too, so any directory part is flattened into the name.
            result = result.Replace("<", "_");
            result = result.Replace(">", "_");
            result = result.Replace(":", "_");
            result = result.Replace("\"", "_");
            result = result.Replace("/", "_");
            result = result.Replace("\\", "_");
            result = result.Replace("|", "_");
            result = result.Replace("?", "_");
            result = result.Replace("*", "_");

            // UNIX & WINDOWS Trim '.' char from end of the filename
            if (result.EndsWith(" "))
            {
                result = result.Substring(0, result.Length - 1);
            }
            if (result.EndsWith("."))
            {
                result = result.Substring(0, result.Length - 1);
            }

            {
                // This branch runs only when the name left after the replacements starts with a
                // dot.
                string filenameOnlyWithoutTheDirectoryStuff = Path.GetFileName(result);
                if (filenameOnlyWithoutTheDirectoryStuff.StartsWith("."))
                {
                    result = Path.GetFullPath(result) + filenameOnlyWithoutTheDirectoryStuff.Substring(2, filenameOnlyWithoutTheDirectoryStuff.Length);
                }
            }
            return result;
        }
    }
}

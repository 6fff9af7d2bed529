/*
 * Inserts text between a file's base name and its extension while keeping the directory. Example:
 * "C:\in\data.csv" with "_old" gives "C:\in\data_old.csv".
 */
using System.IO;

namespace RenraTec.Helper
{
    public class FilenameOperations
    {
        public static string AppendToFilenameBeforeExtension(string filename, string thingToAppend)
        {

            string withoutPath = Path.GetFileName(filename);
            string withoutPathOrExtension = Path.GetFileNameWithoutExtension(filename);
            string extension = Path.GetExtension(filename);
            string path = Path.GetDirectoryName(filename);
            // Always joins with a backslash. A bare name has an empty directory, so "data.csv"
            // becomes "\data_old.csv".
            string newPath = path + @"\" + withoutPathOrExtension + thingToAppend + extension;
            return newPath;
        }
    }
}

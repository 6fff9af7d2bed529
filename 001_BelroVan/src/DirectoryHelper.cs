/*
 * Builds a text listing of a directory tree, one tab-separated line per directory and per file,
 * with UTC modification times. Returns an empty string when the directory does not exist.
 */
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

namespace BelroVan
{
    public static class DirectoryHelper
    {
        public static string GetDirectoryListing(string directoryPath)
        {
            string result = "";

            if (Directory.Exists(directoryPath))
            {
                StringBuilder output = new StringBuilder();
                DirectoryInfo root = new DirectoryInfo(directoryPath);
                // Uses an explicit stack instead of recursion. A directory's files are listed
                // right after its own line, and its subdirectories follow later in reverse
                // enumeration order.
                Stack<DirectoryInfo> dirStack = new Stack<DirectoryInfo>();
                dirStack.Push(root);
                while (dirStack.Count > 0)
                {
                    DirectoryInfo current = dirStack.Pop();
                    // Directory lines leave the size column empty, so both kinds of line have four
                    // tab-separated fields.
                    output.AppendLine(string.Format("d\t\t{0}\t{1}", current.LastWriteTimeUtc.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture), current.FullName));
                    foreach (DirectoryInfo dir in current.EnumerateDirectories())
                    {
                        dirStack.Push(dir);
                    }
                    foreach (FileInfo file in current.EnumerateFiles())
                    {
                        output.AppendLine(string.Format("f\t{0}\t{1}\t{2}", file.Length, file.LastWriteTimeUtc.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture), file.FullName));
                    }

                }
                result = output.ToString();
            }
            return result;
        }



    }
}

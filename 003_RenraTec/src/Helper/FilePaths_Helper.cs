/*
 * Path utilities. One group matches file names against glob-style patterns by turning the pattern
 * into an anchored, case-insensitive regex. Another computes relative paths by case-insensitive
 * removal of a parent path, creates every missing folder on a backslash-separated path, and strips
 * or replaces characters to produce usable file and directory names. The methods share no state
 * apart from read-only static regex fields.
 */
using RenraTec.Models;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace RenraTec.Helper
{
    public static class FilePaths_Helper
    {
        static Regex HasQuestionMarkRegEx = new Regex(@"\?", RegexOptions.None);
        static Regex IlegalCharactersRegex = new Regex("[\\/:<>|\"]", RegexOptions.None);
        static Regex CatchExtentionRegex = new Regex(@"^\s*.+\.([^\.]+)\s*$", RegexOptions.None);
        static string NonDotCharacters = @"[^.]*";

        /// <summary>
        /// Turns a glob into a regex. The pattern is trimmed and escaped first, then "**" becomes
        /// ".*" (crosses separators), "*" becomes "[a-z0-9_\.-]*" (letters, digits, underscore, dot
        /// and hyphen only, so no separators or spaces), and "?" becomes ".". Example: "**\*.txt"
        /// escapes to "\*\*\\\*\.txt" and ends as "^.*\\[a-z0-9_\.-]*\.txt$". A null pattern throws
        /// ArgumentNullException; a whitespace-only pattern throws ArgumentException.
        /// </summary>
        private static Regex Convert(string pattern)
        {
            if (pattern == null)
            {
                throw new ArgumentNullException();
            }
            pattern = pattern.Trim();
            if (pattern.Length == 0)
            {
                throw new ArgumentException("Pattern is empty.");
            }

            bool HasExtension = CatchExtentionRegex.IsMatch(pattern);
            string regexString = Regex.Escape(pattern);
            // Doublestar gets replaced by '.*'.
            regexString = regexString.Replace(@"\*\*", ".*");
            // Single star gets replaced by '[a-z0-9_\.-]*'.
            regexString = Regex.Replace(regexString, @"\\\*", @"[a-z0-9_\.-]*");
            // Single question mark gets replaced with '.'.
            regexString = Regex.Replace(regexString, @"\\\?", @".");
            regexString = "^" + regexString + "$";
            // IgnoreCase lets the a-z class in the single-star replacement also match upper-case
            // letters.
            Regex result = new Regex(regexString, RegexOptions.IgnoreCase);
            return result;
        }

        /// <summary>
        /// Forward slashes are turned into backslashes in both the name and the pattern, so either
        /// separator style compares the same. Because the regex is anchored, the whole name must
        /// match. A new Regex is built on every call.
        /// </summary>
        public static bool CheckIfPatternMatches(string pattern, string FileName)
        {
            string FilenameToBeMatched = FileName.Replace(@"/", @"\");
            pattern = pattern.Replace(@"/", @"\");

            Regex regex = Convert(pattern);

            return regex.IsMatch(FilenameToBeMatched);
        }



        /// <summary>
        /// Removes every case-insensitive occurrence of the parent path, not just a leading one,
        /// then trims leading separators. Example: "C:\Data\Farm\a.csv" with parent "c:\data" gives
        /// "\Farm\a.csv", which becomes "Farm\a.csv".
        /// </summary>
        public static FilePathApp GetRelativePath(FilePathApp FullPath, FilePathApp ParentFolderPath)
        {
            return new FilePathApp(ReplaceCaseInsensitive(FullPath.ToString(), ParentFolderPath.ToString(), "").TrimStart('\\').TrimStart('/'));
        }

        /// <summary>
        /// A replacement for string replacement which supports Case Insensitve
        /// </summary>
        /// <param name="input"></param>
        /// <param name="search"></param>
        /// <param name="replacement"></param>
        /// <returns></returns>
        public static string ReplaceCaseInsensitive(string input, string search, string replacement)
        {
            // The search text is escaped so it matches literally. "$" in the replacement is
            // doubled so it is not read as a substitution group. An empty search matches at every
            // position.
            string result = Regex.Replace(
                input,
                Regex.Escape(search),
                replacement.Replace("$", "$$"),
                RegexOptions.IgnoreCase
            );
            return result;
        }

        /// <summary>
        /// Splits on backslash only and treats the last segment as the file name, which is never
        /// created. Example: "C:\a\b\f.txt" checks or creates "C:\", "C:\a\" and "C:\a\b\" in that
        /// order. A path that uses only forward slashes is a single segment, so nothing is created.
        /// </summary>
        public static void MakeFoldersIfTheyDontExist(string filename)
        {
            string[] strings = filename.Split(@"\"[0]);
            int howMany = strings.Count();
            string pathSoFar = "";
            for (int i = 0; i < howMany - 1; i++)
            {
                string element = strings[i];
                pathSoFar = pathSoFar + element + @"\";
                if (!Directory.Exists(pathSoFar))
                {
                    Directory.CreateDirectory(pathSoFar);
                    // Re-checks after CreateDirectory. If the folder is still missing, the error
                    // is logged through NLog and an exception stops the remaining levels.
                    if (!Directory.Exists(pathSoFar))
                    {
                        string msg = MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": ERROR: Cannot make folder " + pathSoFar;
                        NLog.LogManager.GetCurrentClassLogger().Error(msg);
                        throw new Exception(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all invalid characters from the supplied directory name.
        /// Useful for sanitizing user entered data.
        /// should also support File Path names of any UUID 36 byte characters from all characters / \: * ? " < > |
        /// </summary>
        /// <param name="fileSyncDirectoryName">File or directory name to sanitize. Can be UUID String from DEere for example (cd8f29d2-e263-4620-9926-9c86981c2b4b)/'
        /// </param>
        /// <returns>
        /// Sanitized File PathName.
        /// </returns>

        public static string RemoveInvalidCharactersFromFileSyncDirectoryName(string fileSyncDirectoryName)
        {
            // Keeps only ASCII letters, digits, underscore, apostrophe, space and hyphen. Trimming
            // happens before removal, so spaces that end up at the edges after removal are kept.
            // Example: a UUID keeps its hyphens, and "a/b:c" becomes "abc".
            var regex = new Regex("[^a-zA-Z0-9_' -]");
            return regex.Replace(fileSyncDirectoryName.Trim(), "");
        }

        public static string RemoveSpecialCharactersFromFileName(string fileName)
        {
            // Uses the same character set and order of steps as
            // RemoveInvalidCharactersFromFileSyncDirectoryName.
            var regex = new Regex("[^a-zA-Z0-9_' -]");
            return regex.Replace(fileName.Trim(), "");
        }

        public static string MakeValidFileName(string name)
        {
            // The invalid set comes from the current platform, so results differ between operating
            // systems. It is escaped so it can be placed inside a character class.
            string invalidChars = Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
            // The first alternative turns a trailing run of dots, together with any invalid
            // characters right before it, into one "_". The second turns any other run of invalid
            // characters into one "_". Example on Windows: "a<>b.." becomes "a_b_".
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);

            return Regex.Replace(name, invalidRegStr, "_").Trim();
        }
    }
}

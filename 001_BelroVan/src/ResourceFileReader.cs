/*
 * Reads or copies resources embedded in the running assembly, choosing them by the end of their
 * manifest name. Both methods log and swallow errors, returning "" or false instead of throwing.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class ResourceFileReader
    {
        public static string ReadAllText(string ResourceFileName)
        {
            string returnValue = "";

            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                // Suffix match that ignores case, so a request for data.txt also matches a
                // resource whose name ends in userdata.txt. When several match, the first name
                // returned is used.
                var resourceName = assembly.GetManifestResourceNames().Where(x => x.EndsWith(ResourceFileName, StringComparison.CurrentCultureIgnoreCase)).ToArray();

                if (resourceName != null && resourceName.Length >0)
                {
                    var myresourceName = resourceName[0];
                    using (Stream stream = assembly.GetManifestResourceStream(myresourceName))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // No match leaves the result as "", the same value returned after an
                        // error, so callers cannot tell the two cases apart.
                        returnValue = reader.ReadToEnd();
                    }
                }
            }
            catch(Exception ex)
            {
                returnValue = "";
                Global.Logger?.LogInformation(ex.ToString());

            }
            return returnValue;

        }
        /// <summary>
        /// Returns true only when a matching resource was found and fully copied to the
        /// destination.
        /// </summary>
        public static bool CopyToFile(string ResourceFileName, string DestinationFilePath)
        {
            bool returnValue = false;
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                var resourceName = assembly.GetManifestResourceNames().Where(x => x.EndsWith(ResourceFileName, StringComparison.CurrentCultureIgnoreCase)).ToArray();
                if (resourceName != null && resourceName.Length > 0)
                {
                    var myresourceName = resourceName[0];
                    using (Stream stream = assembly.GetManifestResourceStream(myresourceName))
                    {
                        CopyStream(stream, DestinationFilePath);
                        returnValue = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError (ex.ToString());
            }
            return returnValue;
        }

        private static void CopyStream(Stream stream, string destPath)
        {
            // FileMode.Create overwrites an existing file, truncating it first.
            using (var fileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }

    }
}

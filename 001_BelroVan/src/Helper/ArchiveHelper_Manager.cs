/*
 * Builds a zip file under Global.dataDirectory from app-relative file paths, turning each path
 * into its device-specific form before reading it.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using RenraTec.Models;

namespace BelroVan.Helper
{
    public static class ArchiveHelper_Manager
    {

        /// <summary>
        /// FileMode.Create creates the destination or overwrites an existing one. If a source file
        /// is missing, CreateEntryFromFile throws out of the loop after the destination file has
        /// already been created.
        /// </summary>
        public static void ArchiveFiles(List<FilePathApp> sourceFiles, FilePathApp destFileName)
        {

            using (FileStream zipToOpen = new FileStream(Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileName.ToString())), FileMode.Create))
            {
                using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Update))
                {

                    foreach (FilePathApp sourceFile in sourceFiles)
                    {

                        string fullFileSource = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFile.ToString()));
                        // The entry name uses sourceFile.ToString(), not the device-specific path
                        // that was used to read the file.
                        archive.CreateEntryFromFile(fullFileSource.ToString(), sourceFile.ToString());
                    }
                }
            }

        }
    }
}

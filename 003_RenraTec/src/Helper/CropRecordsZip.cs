using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace RenraTec.Helper
{
    public static class CropRecordsZip
    {
        /// <summary>
        /// Writes the files, by name only, into a new zip at zipLocation (replacing one already
        /// there) and returns the zip.
        /// </summary>
        public static FileInfo ZipFiles(List<FileInfo> files, string zipLocation)
        {
            using (ZipArchive zip = new ZipArchive(new FileStream(zipLocation, FileMode.Create), ZipArchiveMode.Create))
            {
                foreach (FileInfo file in files)
                {
                    zip.CreateEntryFromFile(file.FullName, file.Name);
                }
            }
            return new FileInfo(zipLocation);
        }
    }
}

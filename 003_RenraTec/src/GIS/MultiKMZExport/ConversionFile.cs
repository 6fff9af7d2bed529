/*
 * Wraps a single file path; the folder, bare name and name-with-extension are worked out through
 * System.IO.Path on every read, so they follow any later change to FilePath.
 */
using System.IO;
using System.IO.Compression;

namespace RenraTec.GIS.MultiKMZExport
{
    public class ConversionFile
    {
        public string FilePath { get; set; }
        public string FolderName { get { return Path.GetDirectoryName(FilePath); } }
        public string FileName { get { return Path.GetFileNameWithoutExtension(FilePath); } }
        public string FileNameWithExtension { get { return Path.GetFileName(FilePath); } }

        public ConversionFile(string filePath)
        {
            FilePath = filePath;
        }
    }

}

/*
 * Pairs a directory name with its path; the constructor starts both empty rather than null.
 */
namespace RenraTec.Models.FileSync
{
    public class FileSyncTopLevelDirectory
    {
        public string DirectoryName { get; set; }
        public FilePathApp DirectoryPath { get; set; }

        public FileSyncTopLevelDirectory()
        {
            DirectoryName = "";
            DirectoryPath = new FilePathApp("");
        }
    }
}

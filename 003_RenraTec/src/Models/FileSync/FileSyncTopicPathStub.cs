/*
 * Topic ID and folder path pair that FileSyncCrawlerConfig builds and compares when it checks
 * whether two topics share a folder.
 */
using System;

namespace RenraTec.Models.FileSync
{
    public class FileSyncTopicPathStub
    {
        public Guid FileSyncTopicID { get; set; }
        public FilePathApp FolderPath { get; set; }

        public FileSyncTopicPathStub()
        {
            FileSyncTopicID = Guid.Empty;
            FolderPath = new FilePathApp("");
        }
    }
}

/*
 * Pairs a sync topic ID with a file path. The parameterless constructor gives Guid.Empty and an
 * empty path; the other constructor stores both arguments without checks.
 */
using System;

namespace RenraTec.Models.FileSync
{
    public class FileSyncTopicDirectoryExclusion
    {
        public Guid FileSyncTopicID { get; set; }
        public string FilePath { get; set; }

        public FileSyncTopicDirectoryExclusion()
        {
            FileSyncTopicID = Guid.Empty;
            FilePath = "";
        }

        public FileSyncTopicDirectoryExclusion(Guid fileSyncTopicID, string filePath)
        {
            FileSyncTopicID = fileSyncTopicID;
            FilePath = filePath;
        }

    }
}

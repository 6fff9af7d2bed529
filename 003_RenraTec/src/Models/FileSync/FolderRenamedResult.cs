/*
 * Rename outcome that reads as failed, with an empty move ID, until both values are set.
 */
using System;

namespace RenraTec.Models.FileSync
{
    public class FolderRenamedResult
    {
        public bool Success { get; set; }
        public Guid FolderMoveID{ get; set; }

        public FolderRenamedResult()
        {
            Success = false;
            FolderMoveID = Guid.Empty;
        }
    }
}

/*
 * Local-change request that carries one sync file record alongside the base topic and filters.
 */
using RenraTec.Models.FileSync;

namespace RenraTec.FileSync
{
    public class FileSync_GetLocalChanges_DeleteFileSyncFileRequest : FileSync_GetLocalChanges_CheckRequest
    {
        public IFileSyncFile FileSyncFile { get; set; }
    }
}

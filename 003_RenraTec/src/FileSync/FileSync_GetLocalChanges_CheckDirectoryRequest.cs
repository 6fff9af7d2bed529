/*
 * Local-change check request that adds one directory's info to the base topic and filters.
 */
using RenraTec.Models;

namespace RenraTec.FileSync
{
    public class FileSync_GetLocalChanges_CheckDirectoryRequest : FileSync_GetLocalChanges_CheckRequest
    {
        public ICRDirectoryInfo DirectoryInfo { get; set; }
    }
}

/*
 * Local-change check request that adds one file's info to the base topic and filters.
 */
using RenraTec.Models;

namespace RenraTec.FileSync
{
    public class FileSync_GetLocalChanges_CheckFileRequest : FileSync_GetLocalChanges_CheckRequest
    {
        public ICRFileInfo FileInfo { get; set; }
    }
}

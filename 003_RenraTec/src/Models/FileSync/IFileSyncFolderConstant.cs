/*
 * Describes a named folder constant whose value is a FilePathApp, persisted through async Save and
 * Delete.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncFolderConstant
    {
        Guid FileSyncFolderConstantID { get; set; }
        string FolderConstantName { get; set; }
        FilePathApp FolderConstantValue { get; set; }
        bool ExistsInDatabase { get; set; }
        Task Save();

        Task Delete();
    }
}

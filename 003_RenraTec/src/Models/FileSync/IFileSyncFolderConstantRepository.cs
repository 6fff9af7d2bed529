/*
 * Declares folder constant access: lookup by ID or by name, the full list, and CreateNew.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncFolderConstantRepository
    {
        Task<IFileSyncFolderConstant> GetByID(Guid id);
        IFileSyncFolderConstant CreateNew();
        Task<List<IFileSyncFolderConstant>> FileSyncFolderConstants();
        Task<IFileSyncFolderConstant> GetFolderConstantByName(String ConstantName);
        /// <summary>
        /// Returns the constant as a string, unlike GetFolderConstantByName, which returns the
        /// record.
        /// </summary>
        Task<string> GetFolderConstant(string ConstantName);

    }
}

/*
 * Declares lookup by ID, CreateNew, and FileSyncSettings, which returns one record.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncSettingRepository
    {
        Task<IFileSyncSetting> GetByID(Guid id);
        IFileSyncSetting CreateNew();
        Task<IFileSyncSetting> FileSyncSettings();
    }
}

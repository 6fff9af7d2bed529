/*
 * Declares async checks, additions and removals of string maintenance flags, one at a time or all
 * together.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncMaintenanceRepository
    {

        Task<bool> MaintenanceFlagExists(String flag);
        Task AddMaintenanceFlag(String flag);
        Task RemoveMaintenanceFlag(String flag);
        Task RemoveAllMaintenanceFlags();

    }
}

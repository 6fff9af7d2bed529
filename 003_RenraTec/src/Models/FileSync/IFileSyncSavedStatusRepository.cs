/*
 * Get takes no key, so the status is fetched without an ID.
 */
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncSavedStatusRepository
    {
        Task<IFileSyncSavedStatus> Get();
    }
}

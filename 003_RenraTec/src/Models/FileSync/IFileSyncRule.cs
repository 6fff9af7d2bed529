/*
 * Describes a sync rule as a string type and string details, with a Locked flag and async Save and
 * Delete.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncRule
    {
        Guid FileSyncRuleID { get; set; }
        bool ExistsInDatabase { get; set; }
        String FileSyncRuleType { get; set; }
        String FileSyncRuleDetails { get; set; }
        Boolean Locked { get; set; }

        Task Save();

        Task Delete();
    }
}

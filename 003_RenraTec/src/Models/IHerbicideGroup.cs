/*
 * Declares a herbicide group lookup row with name and sort order. Delete and Save return bool.
 */
using System;

namespace RenraTec.Models
{
    public interface IHerbicideGroup
    {
        Guid HerbicideGroupID { get; set; }
        string HerbicideGroupName { get; set; }
        long SortOrder { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        Guid RowID();
        bool Save();
    }
}

/*
 * Declares an insecticide group lookup row with name and sort order. Delete and Save return bool.
 */
using System;

namespace RenraTec.Models
{
    public interface IInsecticideGroup
    {
        Guid InsecticideGroupID { get; set; }
        string InsecticideGroupName { get; set; }
        long SortOrder { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        Guid RowID();
        bool Save();
    }
}

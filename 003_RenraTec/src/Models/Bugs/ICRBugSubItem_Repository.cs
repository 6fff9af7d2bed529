/*
 * Declares an asynchronous lookup of a sub-item by GUID, and the creation of a sub-item from bug
 * IDs, sort order, type and section.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBugSubItem_Repository
    {
        public abstract Task<ICRBugSubItem> GetByID(Guid crBugSubItemID);
        public abstract Task<ICRBugSubItem> CreateNew(long crBugID, long childCRBugID, long sortOrder, string subItemType, Guid crBugSection);
    }
}

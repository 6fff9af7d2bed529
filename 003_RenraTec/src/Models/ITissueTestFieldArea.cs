using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for TissueTestFieldArea objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ITissueTestFieldArea
    {
        /// <summary>
        /// This is the name that ITissueTestFieldAreaRepository looks records up by.
        /// </summary>
        string FieldArea { get; set; }

        /// <summary>
        /// An obsolete area is kept so existing tissue tests can still refer to it.
        /// </summary>
        bool Obsolete { get; set; }

        /// <summary>
        /// This is a long sort key that sets the display order.
        /// </summary>
        long SortOrder { get; set; }

        Guid TissueTestFieldAreaID { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        bool Delete(bool AddRevision);

        bool Load(Guid TissueTestFieldAreaIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        bool Save();
    }
}

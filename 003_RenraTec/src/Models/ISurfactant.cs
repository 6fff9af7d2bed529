using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for Surfactant objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISurfactant
    {
        /// <summary>
        /// A surfactant has only an ID and a name.
        /// </summary>
        Guid SurfactantID { get; set; }

        string SurfactantName { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        void Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        void Delete(bool AddRevision);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();
    }
}

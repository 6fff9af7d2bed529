using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for VRCalcBatch objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface IVRCalcBatch
    {

        /// <summary>
        /// This holds DateTime ticks as a long.
        /// </summary>
        long DateCreatedTicks { get; set; }

        string Description { get; set; }

        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        /// <summary>
        /// IVRCalc records point back to this through their VRCalcBatchID.
        /// </summary>
        Guid VRCalcBatchID { get; set; }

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

        void Save();
    }
}

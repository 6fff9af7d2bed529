using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for VRCalc objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface IVRCalc
    {
        /// <summary>
        /// A calculation is tied to a crop planting, a field, a prescription and a batch.
        /// </summary>
        Guid CropPlantingID { get; set; }

        /// <summary>
        /// This holds DateTime ticks as a long.
        /// </summary>
        long DateCreatedTicks { get; set; }

        string Description { get; set; }

        Guid FarmContactID { get; set; }

        Guid FarmID { get; set; }

        Guid FieldID { get; set; }

        Guid VariableRatePrescriptionID { get; set; }

        /// <summary>
        /// This groups the calculation with others in the same IVRCalcBatch.
        /// </summary>
        Guid VRCalcBatchID { get; set; }

        Guid VRCalcID { get; set; }

        /// <summary>
        /// The calculation is stored as JSON. Read it according to VRCalcJsonVersion.
        /// </summary>
        string VRCalcJson { get; set; }

        string VRCalcJsonVersion { get; set; }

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

using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SybebexMap objects in CropRecords.
    /// The interface is a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISybebexMap
    {
        /// <summary>
        /// This marks whether the map is finished.
        /// </summary>
        bool Complete { get; set; }

        ICropPlanting ICropPlanting { get; set; }

        Guid CropPlantingID { get; set; }

        /// <summary>
        /// This holds DateTime ticks as a long.
        /// </summary>
        long DateCreatedTicks { get; set; }

        /// <summary>
        /// Returns the IFarmContact object for FarmContactID
        /// </summary>
        IFarmContact IFarmContact { get; }

        Guid FarmContactID { get; set; }

        IField IField { get; set; }

        Guid FieldID { get; set; }

        /// <summary>
        /// There are up to three map images. Each ID goes with the IFileReference and caption that
        /// have the same number.
        /// </summary>
        Guid FileReferenceID1 { get; set; }

        Guid FileReferenceID2 { get; set; }

        Guid FileReferenceID3 { get; set; }

        /// <summary>
        /// This is the file object that matches FileReferenceID1. The same pairing holds for 2 and
        /// 3.
        /// </summary>
        IFileReference IFileReference1 { get; set; }

        IFileReference IFileReference2 { get; set; }

        IFileReference IFileReference3 { get; set; }

        string MapCaption1 { get; set; }

        string MapCaption2 { get; set; }

        string MapCaption3 { get; set; }

        string Notes { get; set; }

        Guid SybebexMapID { get; set; }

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

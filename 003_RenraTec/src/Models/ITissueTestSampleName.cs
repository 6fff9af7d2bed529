using System;


namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for TissueTestSampleName objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ITissueTestSampleName
    {

        /// <summary>
        /// A sample name belongs to a field and can also belong to a field area.
        /// </summary>
        Guid FieldID { get; set; }

        /// <summary>
        /// An obsolete name is kept so existing tissue tests can still refer to it.
        /// </summary>
        bool Obsolete { get; set; }

        string SampleName { get; set; }

        /// <summary>
        /// This is a long sort key that sets the display order.
        /// </summary>
        long SortOrder { get; set; }

        Guid TissueTestFieldAreaID { get; set; }

        Guid TissueTestSampleNameID { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns>true if the deletion was successful</returns>
        bool Delete(bool AddRevision);

        bool Load(Guid TissueTestSampleNameIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        bool Save();
    }
}

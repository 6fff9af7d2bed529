using System;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SoilTestSampleName objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISoilTestSampleName
    {
        /// <summary>
        /// A sample name belongs to a field and can also belong to a field area.
        /// </summary>
        Guid FieldID { get; set; }
        /// <summary>
        /// An obsolete name is kept so existing soil tests can still refer to it.
        /// </summary>
        bool Obsolete { get; set; }
        string SampleName { get; set; }
        Guid SoilTestFieldAreaID { get; set; }
        Guid SoilTestSampleNameID { get; set; }
        /// <summary>
        /// This is a long sort key that sets the display order.
        /// </summary>
        long SortOrder { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        /// <summary>
        /// Load a record from the sqliteDB using SoilTestSampleNameIDToLoad.
        /// </summary>
        /// <param name="SoilTestSampleNameIDToLoad"></param>
        /// <returns></returns>
        bool Load(Guid SoilTestSampleNameIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Use this so that we can just save the object and not save derived objects
        /// </summary>
        /// <returns></returns>
        bool Save();

        /// <summary>
        /// This saves the object and lets the caller choose whether a revision entry is added.
        /// </summary>
        bool SaveObject(bool AddRevision);

    }
}

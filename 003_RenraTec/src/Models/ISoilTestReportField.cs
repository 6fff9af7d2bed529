using System;
using System.Linq;


namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SoilTestReportField objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISoilTestReportField
    {

        /// <summary>
        /// This is the field object that matches FieldID.
        /// </summary>
        IField IField { get; set; }

        Guid FieldID { get; set; }

        Guid SoilTestReportFieldID { get; set; }

        /// <summary>
        /// This links the row to its parent ISoilTestReport.
        /// </summary>
        Guid SoilTestReportID { get; set; }

        /// <summary>
        /// Use the AddRevision overload when the deletion has to be recorded for server sync.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        /// <summary>
        /// Load a record from the sqliteDB using SoilTestReportFieldIDToLoad.
        /// </summary>
        /// <param name="SoilTestReportFieldIDToLoad"></param>
        /// <returns></returns>
        bool Load(Guid SoilTestReportFieldIDToLoad);

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        bool Save();
    }
}

using System;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SybebexBox objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISybebexBox
    {
        /// <summary>
        /// This interface has no ID property of its own. RowID gives the key.
        /// </summary>
        string SybebexBoxName { get; set; }

        string Notes { get; set; }

        /// <summary>
        /// These are decimal-degree doubles, paired with LastKnownDateTicks.
        /// </summary>
        double Latitude { get; set; }

        double Longitude { get; set; }

        /// <summary>
        /// This holds DateTime ticks as a long. Convert it with new DateTime(ticks).
        /// </summary>
        long LastKnownDateTicks { get; set; }

        string LandLocation { get; set; }

        string Country { get; set; }

        string State { get; set; }

        string City { get; set; }

        /// <summary>
        /// The boundary is stored as WKT text.
        /// </summary>
        string LegalFieldBoundryWKT { get; set; }

        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        bool Delete(bool AddRevision);

        /// <summary>
        /// Load a record from the sqliteDB using FarmEquipmentIDToLoad.
        /// </summary>
        /// <param name="FarmEquipmentIDToLoad"></param>
        /// <returns></returns>
        bool Load(Guid FarmEquipmentIDToLoad);

        /// <summary>
        /// Use this as the record's key, since the interface exposes no ID property.
        /// </summary>
        Guid RowID();

        bool Save();
    }
}

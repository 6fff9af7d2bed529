using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for StorageLocation objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface IStorageLocation
    {
        /// <summary>
        /// A storage location can be tied to a GPS point, an owning company and a piece of
        /// equipment.
        /// </summary>
        Guid StorageLocationID { get; set; }

        string StorageLocationType { get; set; }

        string StorageLocationName { get; set; }

        Guid GPSLocationID { get; set; }

        /// <summary>
        /// Categories is one string, not a list.
        /// </summary>
        string Categories { get; set; }

        string Description { get; set; }

        string Directions { get; set; }

        Guid OwnedByCompanyID { get; set; }

        bool Active { get; set; }

        /// <summary>
        /// These two identifiers are free-form strings with no fixed meaning here.
        /// </summary>
        string Identifier1 { get; set; }

        string Identifier2 { get; set; }

        Guid EquipmentID { get; set; }

        /// <summary>
        /// Unlike ISoilTest, this is settable.
        /// </summary>
        bool ExistsInDatabase { get; set; }

        void Save();

        /// <summary>
        /// There is no AddRevision overload here, so a deletion cannot ask for a revision entry.
        /// </summary>
        void Delete();
    }
}

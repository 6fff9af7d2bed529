/*
 * Describes one grain storage place: its ID, type, name, GPS location, categories, directions,
 * owning company, active flag, two identifiers, linked equipment and whether it already exists in
 * the database. The properties have no access modifier, so only code inside this class can reach
 * them.
 */
using System;

namespace RenraTec.Models.Inventory
{
    public class GrainStorageLocation
    {
        Guid GrainStorageLocationID { get; set; }
        string StorageLocationType { get; set; }
        string StorageLocationName { get; set; }

        Guid GPSLocationID { get; set; }
        string Categories { get; set; }
        string Description { get; set; }
        string Directions { get; set; }

        Guid OwnedByCompanyID { get; set; }
        bool Active { get; set; }

        string Identifier1 { get; set; }
        string Identifier2 { get; set; }

        Guid EquipmentID { get; set; }

        bool ExistsInDatabase { get; set; }

        public void Save()
        {

        }
        public void Delete()
        {

        }

        public void Empty(IContact contact)
        {

        }
    }
}

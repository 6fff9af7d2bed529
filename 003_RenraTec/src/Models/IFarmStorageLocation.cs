/*
 * Links a storage location to a farm by Guid keys, with an Active flag, and offers bool-returning
 * load, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmStorageLocation
    {
        bool Active { get; set; }
        Guid FarmID { get; set; }
        Guid FarmStorageLocationID { get; set; }
        Guid StorageLocationID { get; set; }

        bool Delete();

        bool Delete(Boolean AddRevision);

        bool Load(Guid FarmStorageLocationIDToLoad);
        Guid RowID();
        bool Save();
    }
}

/*
 * Declares a plant group row. Delete returns bool, while Save returns nothing.
 */
using System;
namespace RenraTec.Models
{
    public interface IPlantGroup
    {
        Guid PlantGroupID { get; set; }
        string PlantGroupName { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid PlantGroupIDToLoad);
        Guid RowID();
        void Save();
    }
}

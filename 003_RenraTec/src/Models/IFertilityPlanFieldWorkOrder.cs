/*
 * Links a field work order to a fertility plan by Guid keys with a sort order, and offers
 * bool-returning load, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IFertilityPlanFieldWorkOrder
    {
        Guid FertilityPlanFieldWorkOrderID { get; set; }

        Guid FertilityPlanID { get; set; }

        Guid FieldWorkOrderID { get; set; }

        long SortOrder { get; set; }

        bool Delete();

        bool Delete(Boolean AddRevision);

        bool Load(Guid FertilityPlanFieldWorkOrderIDToLoad);
        Guid RowID();
        bool Save();
    }
}

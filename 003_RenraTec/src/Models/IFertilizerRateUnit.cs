/*
 * Describes a rate unit through its Unit, UnitOf and UnitPer strings, with a sort order for
 * listing, load by Guid, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IFertilizerRateUnit
    {
        Guid FertilizerRateUnitID { get; set; }
        long SortOrder { get; set; }
        string Unit { get; set; }
        string UnitOf { get; set; }
        string UnitPer { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        bool Load(Guid FertilizerRateUnitIDToLoad);
        Guid RowID();
        void Save();
    }
}

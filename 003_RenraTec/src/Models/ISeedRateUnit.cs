/*
 * Defines a seed rate unit lookup row with a Unit string, separate UnitOf and UnitPer strings, and
 * a sort order.
 */
using System;

namespace RenraTec.Models
{
    public interface ISeedRateUnit
    {
        Guid SeedRateUnitID { get; set; }
        long SortOrder { get; set; }
        string Unit { get; set; }
        string UnitOf { get; set; }
        string UnitPer { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid SeedRateUnitIDToLoad);
        Guid RowID();
        void Save();
    }
}

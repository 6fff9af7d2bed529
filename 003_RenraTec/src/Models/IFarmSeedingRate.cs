/*
 * Holds a farm's seeding rate for a category and system, with the rate kept as a string beside its
 * unit; it offers save and delete but no load.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmSeedingRate
    {
        string Category { get; set; }
        Guid FarmID { get; set; }
        Guid FarmSeedingRateID { get; set; }
        string Rate { get; set; }
        string RateUnit { get; set; }
        string System { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        Guid RowID();
        void Save();
    }
}

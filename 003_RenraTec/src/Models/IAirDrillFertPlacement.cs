/*
 * Declares a fertilizer-placement choice with a description, an Obsolete flag and a SortOrder.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirDrillFertPlacement
    {
        Guid AirDrillFertPlacementID { get; set; }
        string Description { get; set; }
        string FertPlacement { get; set; }
        bool Obsolete { get; set; }
        long SortOrder { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}

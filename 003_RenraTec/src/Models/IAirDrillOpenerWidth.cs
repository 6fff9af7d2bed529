/*
 * Declares an opener-width choice: a numeric width, its unit, an Obsolete flag and a SortOrder.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirDrillOpenerWidth
    {
        Guid AirDrillOpenerWidthID { get; set; }
        bool Obsolete { get; set; }
        double OpenerWidth { get; set; }
        string OpenerWidthUnit { get; set; }
        long SortOrder { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}

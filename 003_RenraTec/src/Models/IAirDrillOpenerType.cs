/*
 * Declares an opener-type choice with an Obsolete flag and a SortOrder.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirDrillOpenerType
    {
        Guid AirDrillOpenerTypeID { get; set; }
        bool Obsolete { get; set; }
        string OpenerType { get; set; }
        long SortOrder { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}

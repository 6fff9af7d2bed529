/*
 * Declares an air drill type name with an Obsolete flag.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirDrillType
    {
        Guid AirDrillTypeID { get; set; }
        string DrillType { get; set; }
        bool Obsolete { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}

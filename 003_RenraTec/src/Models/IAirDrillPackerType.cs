/*
 * Declares a packer-type choice with a description, an Obsolete flag and a SortOrder.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirDrillPackerType
    {
        Guid AirDrillPackerTypeID { get; set; }
        string Description { get; set; }
        bool Obsolete { get; set; }
        string PackerType { get; set; }
        long SortOrder { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}

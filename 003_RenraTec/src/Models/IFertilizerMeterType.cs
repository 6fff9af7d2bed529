/*
 * Describes a fertilizer meter type with a description, a minimum and maximum as strings, a sort
 * order and an Obsolete flag, with reload, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IFertilizerMeterType
    {
        string Description { get; set; }
        Guid FertilizerMeterTypeID { get; set; }
        string MeterMax { get; set; }
        string MeterMin { get; set; }
        string MeterType { get; set; }
        Boolean Obsolete { get; set; }
        Int64 SortOrder { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        Boolean Reload();
        Guid RowID();
        void Save();
    }
}

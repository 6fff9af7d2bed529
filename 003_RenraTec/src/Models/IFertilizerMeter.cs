/*
 * Describes a fertilizer meter by manufacturer, model and type, with its minimum and maximum kept
 * as strings and an Obsolete flag; it offers save and delete but no load.
 */
using System;

namespace RenraTec.Models
{
    public interface IFertilizerMeter
    {
        Guid FertilizerMeterID { get; set; }
        string Manufacturer { get; set; }
        string MeterMax { get; set; }
        string MeterMin { get; set; }
        string MeterType { get; set; }
        string Model { get; set; }
        Boolean Obsolete { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        Guid RowID();
        void Save();
    }
}

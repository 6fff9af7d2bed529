/*
 * Declares one timestamped field measurement with a value and unit, plus calls to load, reload,
 * save, delete and clear it.
 */
using System;

namespace RenraTec.Models
{
    public interface IFieldMeasurement
    {
        bool ExistsInDatabase { get; set; }
        Guid FieldID { get; set; }
        DateTime MeasurementTimeStamp { get; set; }
        string MeasurementType { get; set; }
        string MeasurementUnit { get; set; }
        double MeasurementValue { get; set; }

        void ClearObject();

        void Delete();

        /// <summary>
        /// The field, timestamp and type together select the record.
        /// </summary>
        bool Load(Guid fieldID, DateTime measurementTimeStamp, string measurementType);

        bool Reload();

        void Save();
    }
}

/*
 * Contract for fetching a measurement by Guid or creating a new one.
 */
using System;

namespace RenraTec.Models
{
    public interface IFieldMeasurementRepository
    {
        IFieldMeasurement GetByID(Guid id);

        IFieldMeasurement CreateNew();
    }
}

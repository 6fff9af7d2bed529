/*
 * Contract for fetching soil properties by Guid or creating a new one.
 */
using System;

namespace RenraTec.Models
{
    public interface IFieldSoilPropertiesRepository
    {
        IFieldSoilProperties GetByID(Guid id);

        IFieldSoilProperties CreateNew();
    }
}

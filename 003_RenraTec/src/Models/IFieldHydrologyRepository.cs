/*
 * Contract for fetching a hydrology record by Guid or creating a new one.
 */
using System;

namespace RenraTec.Models
{
    public interface IFieldHydrologyRepository
    {
        IFieldHydrology GetByID(Guid id);

        IFieldHydrology CreateNew();
    }
}

/*
 * Fetches a hydrology record by Guid or creates a new instance.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropPlantingHydrologyRepository
    {
        ICropPlantingHydrology GetByID(System.Guid id);

        ICropPlantingHydrology CreateNew();
    }




}

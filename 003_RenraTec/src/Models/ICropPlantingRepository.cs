/*
 * Creates a new crop planting or fetches one by its cropPlantingID.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropPlantingRepository
    {
        ICropPlanting CreateNew();
        ICropPlanting GetByID(Guid cropPlantingID);
    }
}

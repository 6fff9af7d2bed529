using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Creates or fetches fertilizers by ID.
    /// </summary>
    public interface IFertilizerRepository
    {
        /// <summary>
        /// Retrieves the specified Fertilizer by FertilizerID.
        /// </summary>
        IFertilizer GetByID(Guid id);

        /// <summary>
        /// Creates a new Fertilizer.
        /// </summary>
        IFertilizer CreateNew();
    }
}

using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// Farm Repository pattern.
    /// </summary>
    public interface IFarmRepository
    {
        /// <summary>
        /// Retrieves the specified Farm by FarmID.
        /// </summary>
        IFarm GetByID(Guid id);

        /// <summary>
        /// Creates a new Farm.
        /// </summary>
        IFarm CreateNew();

        /// <summary>
        /// Return all fields connected to this farm
        /// </summary>
        List<IField> Fields(IFarm farm);
    }
}

using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Looks up SoilTestFieldArea records by their name.
    /// </summary>
    public interface ISoilTestFieldAreaRepository
    {
        /// <summary>
        /// The lookup is by the area's name text, not by ID.
        /// </summary>
        Guid GetSoilTestFieldAreaIDByName(string fieldArea);

        /// <summary>
        /// This returns the whole record, while the method above returns only its ID.
        /// </summary>
        ISoilTestFieldArea GetSoilTestFieldAreaByName(string fieldArea);
    }
}

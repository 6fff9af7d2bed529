using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Looks up TissueTestFieldArea records by their name.
    /// </summary>
    public interface ITissueTestFieldAreaRepository
    {
        /// <summary>
        /// The lookup is by the area's name text and returns only the ID.
        /// </summary>
        Guid GetTissueTestFieldAreaIDByName(string fieldArea);
    }
}

/*
 * Returns a user's farms, or an error flag with a message.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class GetFarmsForUserResult
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Starts empty rather than null, so callers can iterate it directly.
        /// </summary>
        public List<GlobalFarmDB> Farms = new List<GlobalFarmDB>();
    }
}

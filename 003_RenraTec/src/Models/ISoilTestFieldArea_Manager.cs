/*
 * Looks up a soil test field area by its name, either as its ID or as the whole record. Both
 * methods hand the name unchanged to the data context's soil test field area repository and return
 * its answer.
 */
using System;

namespace RenraTec.Models
{
    public static class ISoilTestFieldArea_Manager
    {
        public static Guid GetSoilTestFieldAreaIDByName(ICRDataContext dataContext, string fieldArea)
        {
            return dataContext.GetSoilTestFieldAreaRepository().GetSoilTestFieldAreaIDByName(fieldArea);
        }

        public static ISoilTestFieldArea GetSoilTestFieldAreaByName(ICRDataContext dataContext, string fieldArea)
        {
            return dataContext.GetSoilTestFieldAreaRepository().GetSoilTestFieldAreaByName(fieldArea);
        }
    }
}

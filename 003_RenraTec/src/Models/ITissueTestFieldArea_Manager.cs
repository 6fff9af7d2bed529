/*
 * Resolves a tissue test field area name to its ID by asking the data context's repository.
 */
using System;

namespace RenraTec.Models
{
    public static class ITissueTestFieldArea_Manager
    {
        public static Guid GetTissueTestFieldAreaIDByName(ICRDataContext dataContext, string fieldArea)
        {
            return dataContext.GetTissueTestFieldAreaRepository().GetTissueTestFieldAreaIDByName(fieldArea);
        }
    }
}

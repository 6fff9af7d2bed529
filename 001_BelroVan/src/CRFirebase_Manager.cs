/*
 * Static hook that takes a data context and returns without using it.
 */
namespace BelroVan
{
    public static class CRFirebase_Manager
    {
        public static void SendFirebaseTokenToServer(RenraTec.Models.ICRDataContext dataContext)
        {
        }
    }

}

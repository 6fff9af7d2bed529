/*
 * Asks the global CRFireBase object for a token, skipping the call when it is null.
 */
namespace BelroVan
{
    public class CRFirebaseTest
    {
        public CRFirebaseTest() { }

        public void Test1()
        {
            Global.CRFireBase?.GetToken();
        }
    }
}

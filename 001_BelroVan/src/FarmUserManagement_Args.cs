/*
 * Carries no data; constructing it only runs the object base constructor.
 */
namespace BelroVan
{
    public class FarmUserManagement_Args
    {
        public FarmUserManagement_Args() : base()
        {
        }
    }
}

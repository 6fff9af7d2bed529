/*
 * Declares a class whose only member is an empty constructor.
 */
using Xamarin.Forms;

namespace BelroVan
{
    public class SelectFarmLogic
    {
        public SelectFarmLogic()
        {
        }
    }
}

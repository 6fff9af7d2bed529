/*
 * Empty base type for data attached to a map marker.
 */
namespace BelroVan
{
    public class MarkerData
    {
        public MarkerData()
        {

        }
    }
}

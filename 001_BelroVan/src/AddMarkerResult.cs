/*
 * Pairs a map marker, null until set, with a freshly created bounds object.
 */
using RenraTec.GIS;

namespace BelroVan
{
    public class AddMarkerResult
    {
        public ICRMapMarker marker = null;
        public CRLatLonBounds bounds = new CRLatLonBounds();
    }
}

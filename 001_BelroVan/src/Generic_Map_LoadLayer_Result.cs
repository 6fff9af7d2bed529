/*
 * Layer load outcome: bounds that start empty and can take AddBounds at once, plus a flag for
 * showing the save-changes header.
 */
using RenraTec.GIS;

namespace BelroVan
{
    public class Generic_Map_LoadLayer_Result
    {
        public bool SaveChangesHeaderVisible;

        public CRLatLonBounds Bounds = new CRLatLonBounds();

        public Generic_Map_LoadLayer_Result() { }
    }
}

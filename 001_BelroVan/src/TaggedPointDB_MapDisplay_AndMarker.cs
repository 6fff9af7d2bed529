/*
 * Pairs a map marker with the tagged-point display entry it shows, keeping both references exactly
 * as they were passed to the constructor.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class TaggedPointDB_MapDisplay_AndMarker: MarkerData
    {
        public ICRMapMarker CRMapMarker { get; set; }
        public TaggedPointDB_MapDisplay TaggedPointDB_MapDisplay { get; set; }

        public TaggedPointDB_MapDisplay_AndMarker(ICRMapMarker crMapMarker, TaggedPointDB_MapDisplay taggedPointDB_MapDisplay)
        {
            this.CRMapMarker = crMapMarker;
            this.TaggedPointDB_MapDisplay = taggedPointDB_MapDisplay;
        }
    }
}

/*
 * Wraps a tagged point with display options and a pending position. The tagged-point layer fills
 * NewLatitude, NewLongitude and UnsavedChanges when it substitutes a GPS reading for a zero
 * coordinate.
 */
using RenraTec.Models;

namespace BelroVan
{
    public class TaggedPointDB_MapDisplay
    {
        public TaggedPointDB TaggedPoint { get; set; }

        public bool Moveable { get; set; }

        public bool ShowDescription { get; set; }

        /// <summary>
        /// Leaves Moveable and ShowDescription false.
        /// </summary>
        public TaggedPointDB_MapDisplay(TaggedPointDB taggedPointDB)
        {
            this.TaggedPoint = taggedPointDB;
        }

        public TaggedPointDB_MapDisplay(TaggedPointDB taggedPointDB, bool moveable, bool showDescription)
        {
            this.TaggedPoint = taggedPointDB;
            this.Moveable = moveable;
            this.ShowDescription = showDescription;
        }

        public double NewLatitude { get; set; }
        public double NewLongitude { get; set; }

        public bool UnsavedChanges { get; set; }
    }
}

/*
 * Merges a list of bounding boxes into one box that covers them all, widening the latitude and
 * longitude limits one box at a time.
 */
using System.Collections.Generic;
using RenraTec.GIS.WKT;

namespace JalmeDor.Helper
{
    public static class MapHelper
    {
        /// <summary>
        /// Gets the effective overall bounding box based on a collection of individual displayable shape objects
        /// </summary>
        /// <returns>The effective bounding box.</returns>
        /// <param name="boundingBoxes">Bounding boxes.</param>
        public static CRWKT_BoundingBox GetEffectiveBoundingBox(List<CRWKT_BoundingBox> boundingBoxes)
        {
            // An empty list skips the loop, so the caller gets this newly constructed box back.
            CRWKT_BoundingBox toRet = new CRWKT_BoundingBox();

            for (int ctr = 0; ctr < boundingBoxes.Count; ctr++)
            {
                CRWKT_BoundingBox box = boundingBoxes[ctr];

                if (ctr == 0)
                {
                    // The first box seeds all four limits, so later comparisons widen from real
                    // values rather than from the defaults of a new box.
                    toRet = box;
                }
                else
                {
                    // Max Lat
                    if (toRet.MaxLatitude < box.MaxLatitude)
                    {
                        toRet.MaxLatitude = box.MaxLatitude;
                    }
                    // Each limit only moves outward; for example, a running latitude range of
                    // 10..20 merged with a box spanning 5..15 becomes 5..20.
                    if (toRet.MinLatitude > box.MinLatitude)
                    {
                        toRet.MinLatitude = box.MinLatitude;
                    }
                    if (toRet.MaxLongitude < box.MaxLongitude)
                    {
                        toRet.MaxLongitude = box.MaxLongitude;
                    }
                    if (toRet.MinLongitude > box.MinLongitude)
                    {
                        toRet.MinLongitude = box.MinLongitude;
                    }
                }
            }
            return toRet;
        }

    }
}

using System.Collections.Generic;
using System.Linq;
using RenraTec.GIS.WKT;
using Xamarin.Forms.GoogleMaps;

namespace BelroVan
{
    /// <summary>
    /// A field region drawn as map polygons, with the box that holds the region.
    /// </summary>
    public class GoogleMapsPolygonsAndBounds
    {
        public List<Polygon> Polygons = new List<Polygon>();
        public CRWKT_BoundingBox BoundingBox = new CRWKT_BoundingBox();
    }

    public static class GoogleMaps_Manager
    {
        /// <summary>
        /// Reads the region's shape (well-known text) into one map polygon for each outer ring: one
        /// for a POLYGON, one for each part of a MULTIPOLYGON; holes are not drawn. Any other shape
        /// gives no polygon and an empty box.
        /// </summary>
        public static GoogleMapsPolygonsAndBounds GoogleMapsPolygons(FieldRegionDB fieldRegion)
        {
            GoogleMapsPolygonsAndBounds result = new GoogleMapsPolygonsAndBounds();
            CRWKT wkt = CRWKT.GetWKT(fieldRegion.shape);
            List<List<WKTPoint>> outerRings = new List<List<WKTPoint>>();
            if (wkt is CRWKT_Polygon polygon && polygon.Rings.Count > 0)
                outerRings.Add(polygon.Rings[0].Points);
            else if (wkt is CRWKT_MultiPolygon multiPolygon)
                outerRings.AddRange(multiPolygon.Polygons.Where(p => p.Rings.Count > 0).Select(p => p.Rings[0].Points));
            else
                return result;

            foreach (List<WKTPoint> ring in outerRings)
            {
                Polygon mapPolygon = new Polygon();
                foreach (WKTPoint point in ring)
                    mapPolygon.Positions.Add(new Position(point.Latitude, point.Longitude));
                result.Polygons.Add(mapPolygon);
            }
            result.BoundingBox = wkt.BoundingBox;
            return result;
        }
    }
}

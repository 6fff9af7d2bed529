/*
 * Extension methods that turn a ShapeFile's records into drawing and text forms. Polygon records
 * become multipolygons with a fixed blue fill and red stroke, point records become labelled white
 * points, and polygon shapefiles become a single WKT MultiPolygon string. For WKT, each polygon
 * record is split by winding: clockwise parts become outer rings, and counterclockwise parts are
 * attached as holes to the first outer ring that contains their first point. WKT points take
 * coordinates as (Y, X), and each ring's point order is reversed.
 */
using RenraTec.GIS.WKT;
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.GIS
{
    public static class ShapeFile_Manager
    {
        #region Methods for ShapeType.Polygon
        /// <summary>
        /// Returns a List of CRMultiPolygon
        /// </summary>
        public static List<CRMultiPolygon> GetPolygons(this ShapeFile shapeFile)
        {
            List<CRMultiPolygon> crMultiPolygons = new List<CRMultiPolygon>();

            // OfType skips records of other types, so a shapefile with no polygon records yields
            // an empty list.
            foreach (PolygonRecord record in shapeFile.Records.OfType<PolygonRecord>())
            {
                List<CRPolygon> crPolygons = new List<CRPolygon>();

                // Each part becomes its own CRPolygon inside one multipolygon per record. Unlike
                // ToWKTs, this does not sort parts into outer rings and holes.
                foreach (PolygonPart part in record.Parts)
                {
                    var crPolygon = new CRPolygon();
                    foreach (PolygonPartPoint partPoint in part.Points)
                    {
                        crPolygon.Points.Add(new CRPoint(partPoint.X, partPoint.Y));
                    }
                    crPolygons.Add(crPolygon);
                }

                var crMultiPolygon = new CRMultiPolygon(crPolygons)
                {
                    FillColor = SKColors.Blue,
                    StrokeColor = SKColors.Red,
                };
                crMultiPolygons.Add(crMultiPolygon);
            }

            return crMultiPolygons;
        }

        /// <summary>
        /// Only returns shapefile points that are PointRecord type.
        /// </summary>
        public static List<(CRPoint, SKColor, float, string)> GetPoints(this ShapeFile shapeFile)
        {
            List<(CRPoint, SKColor, float, string)> retVal = new List<(CRPoint, SKColor, float, string)>();

            foreach (PointRecord record in shapeFile.Records.OfType<PointRecord>())
            {
                string text = string.Empty;
                // The label comes from the AUTO_ID column if present, otherwise PointID, otherwise
                // it stays empty. It is looked up by the record's RecordNumber. AUTO_ID is the
                // column that CreateSoilTestPointsShp writes.
                if (shapeFile.DoesColumnExist("AUTO_ID"))
                    text = shapeFile.GetStringValue("AUTO_ID", record.RecordNumber);
                else if (shapeFile.DoesColumnExist("PointID"))
                    text = shapeFile.GetStringValue("PointID", record.RecordNumber);

                // Every point gets white and the float value 1.0; only the position and label
                // vary.
                retVal.Add((new CRPoint(record.X, record.Y), SKColors.White, 1.0f, text));
            }

            return retVal;
        }
        #endregion

        #region Methods for ShapeType.Polygon
        public static string ToWKT(this ShapeFile shapeFile)
        {
            string retVal = "";

            // A shapefile of any other shape type gives an empty string.
            if (shapeFile.ShapeType == ShapeType.Polygon)
            {
                CRWKT_MultiPolygon wkt_MultiPolygon = new CRWKT_MultiPolygon();

                foreach (ShapeFileRecord shapefileRecord in shapeFile.Records)
                {
                    if (shapefileRecord is PolygonRecord)
                    {
                        // Holes can attach only within the same record, because ToWKTs looks at
                        // one record at a time.
                        List<WKT_MultiPolygon_Polygon> polygons = ToWKTs(shapefileRecord as PolygonRecord);
                        wkt_MultiPolygon.Polygons.AddRange(polygons);
                    }
                }

                retVal = wkt_MultiPolygon.ToString();
            }

            return retVal;
        }

        public static List<WKT_MultiPolygon_Polygon> ToWKTs(this PolygonRecord polygonRecord)
        {
            List<WKT_MultiPolygon_Polygon> polygons = new List<WKT_MultiPolygon_Polygon>();
            List<PolygonPart> clockwisePolygonParts = new List<PolygonPart>();
            List<PolygonPart> counterClockwisePolygonParts = new List<PolygonPart>();

            //Divide the PolygonParts into clockwisePolygonParts and counterClockwisePolygonParts.
            //The clockwisePolygonParts make up WKT_MultiPolygon_Polygon.Ring[0] which is the outside ring of the polygon.
            //The counterClockwisePolygonParts make up the inside rings of the polygon.
            foreach (PolygonPart polygonPart in polygonRecord.Parts)
            {
                // Each part goes into exactly one of the two lists according to its winding.
                if (polygonPart.IsClockwise())
                    clockwisePolygonParts.Add(polygonPart);
                else
                    counterClockwisePolygonParts.Add(polygonPart);
            }

            // Keyed by the PolygonPart instance, so each outer ring's polygon can be found again
            // when holes are assigned below.
            Dictionary<PolygonPart, WKT_MultiPolygon_Polygon> shps = new Dictionary<PolygonPart, WKT_MultiPolygon_Polygon>();
            foreach (PolygonPart csShape in clockwisePolygonParts)
            {
                WKT_MultiPolygon_Polygon_Ring ring = PolygonPart_To_WKT_MultiPolygon_Polygon_Ring(csShape);
                WKT_MultiPolygon_Polygon poly = new WKT_MultiPolygon_Polygon();
                poly.Rings.Add(ring);
                shps.Add(csShape, poly);
            }

            //Add the inside rings of the polygon to the main polygon which has been converted into the WKT_MultiPolygon_Polygon.Ring[0] which is the outside ring of the polygon.
            foreach (PolygonPart part in counterClockwisePolygonParts)
            {
                // Parts with no points are skipped, because the containment test needs their first
                // point.
                if (part.NumPoints > 0)
                {
                    // Outer rings are tried in record order, and the hole goes to the first one
                    // that contains its first point. A hole that no outer ring contains is dropped
                    // from the output.
                    foreach (PolygonPart key in clockwisePolygonParts)
                    {
                        WKT_MultiPolygon_Polygon value = shps[key];
                        // The point is passed in the same (Y, X) order used to build the ring's
                        // WKTPoints, so the test compares matching axes.
                        if (value.ContainsPoint(part.Points[0].Y, part.Points[0].X))
                        {
                            value.Rings.Add(PolygonPart_To_WKT_MultiPolygon_Polygon_Ring(part));
                            break;
                        }

                    }
                }
            }

            // A record with no clockwise parts returns an empty list, even if it has
            // counterclockwise parts.
            if (shps.Count > 0)
            {
                foreach (WKT_MultiPolygon_Polygon p in shps.Values)
                {
                    polygons.Add(p);
                }
            }

            return polygons;
        }

        /// <summary>
        /// Builds the ring in (Y, X) order and then reverses it, so the winding of both outer rings
        /// and holes is flipped.
        /// </summary>
        static WKT_MultiPolygon_Polygon_Ring PolygonPart_To_WKT_MultiPolygon_Polygon_Ring(PolygonPart polygonPart)
        {
            //Make it a WKT_MultiPolygon_Polygon_Ring
            WKT_MultiPolygon_Polygon_Ring ring = new WKT_MultiPolygon_Polygon_Ring();

            foreach (PolygonPartPoint pt in polygonPart.Points)
            {
                WKTPoint wKTPoint = new WKTPoint(pt.Y, pt.X);
                ring.Points.Add(wKTPoint);
            }
            ring.Points.Reverse();//Fixes the WKT coordinates being clockwise when counter-clockwise is expected.

            return ring;
        }
        #endregion
    }
}

/*
 * Reads polygon outlines from a KML file into PolygonRecords and keeps one bounding box over every
 * parsed point. The constructor runs the whole load. The root's xmlns value becomes the namespace
 * used to find Document. Each Folder, Placemark or GroundOverlay child goes to ProcessElement,
 * which descends from Folder to Placemark to Polygon, and ProcessPolygon turns each outer ring
 * into a record. Loaded is true only when the file existed and the walk finished without an
 * exception; a missing file leaves it false without logging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using RenraTec.GIS;
using System.Linq;
using System.Globalization;
using static System.Net.Mime.MediaTypeNames;

using NLog;

namespace BelroVan
{
    public class CRKml
    {
        /// <summary>
        /// These bounds cover all points of all polygons. X holds the first value of each pair and
        /// Y the second, which in KML order is longitude then latitude.
        /// </summary>
        public double Ymax { get { return _Ymax; } }
        public double Ymin { get { return _Ymin; } }
        public double Xmax { get { return _Xmax; } }
        public double Xmin { get { return _Xmin; } }

        public List<PolygonRecord> PolygonRecords { get { return _PolygonRecords; } }

        /// <summary>
        /// The extremes start inverted (max -180, min 180) so the first point sets all four; if no
        /// point is parsed, Xmax stays below Xmin.
        /// </summary>
        private double _Ymax = -180;
        private double _Ymin = 180;
        private double _Xmax = -180;
        private double _Xmin = 180;

        public bool Loaded { get { return loaded; } }

        private List<PolygonRecord> _PolygonRecords = new List<PolygonRecord>();

        private string path = null;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public CRKml(string path)
        {
            LoadKMLFile(path);
        }

        private bool loaded = false;
        private void LoadKMLFile(string path)
        {
            try
            {
                this.path = path;
                if (File.Exists(path))
                {
                    XDocument doc = XDocument.Load(path);
                    // A root without an xmlns attribute throws here; the catch below logs it and
                    // Loaded stays false.
                    string ns = doc.Root.Attribute("xmlns").Value;

                    // Find the Document element
                    XElement documentElement = doc.Root.Element(XName.Get("Document", ns));
                    if (documentElement != null)
                    {
                        foreach (XElement element in documentElement.Elements())
                        {
                            // GroundOverlay children are passed on but match no branch in
                            // ProcessElement, so they add no records.
                            if (element.Name.LocalName == "Folder" || element.Name.LocalName == "Placemark" || element.Name.LocalName == "GroundOverlay" )
                            {
                                ProcessElement(element, ns);
                            }
                        }
                    }
                    loaded = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ERROR2364545 at LoadKMLFile:  path=" + path + " error= " + ex.ToString());
            }
        }

        /// <summary>
        /// Only Placemarks directly inside a Folder or directly under Document are followed, and
        /// only Polygons that are direct children of a Placemark; nested Folders are not reached.
        /// </summary>
        private void ProcessElement(XElement element, string ns)
        {
            if (element.Name.LocalName == "Folder")
            {
                foreach (XElement placemark in element.Elements())
                {
                    if (placemark.Name.LocalName == "Placemark")
                    {
                        ProcessElement(placemark, ns);
                    }
                }
            }
            else if (element.Name.LocalName == "Placemark")
            {
                foreach (XElement polygon in element.Elements())
                {
                    if (polygon.Name.LocalName == "Polygon")
                    {
                        ProcessElement(polygon, ns);
                    }
                }
            }
            else if (element.Name.LocalName == "Polygon")
            {
                ProcessPolygon(element, ns);
            }
        }

        private void ProcessPolygon(XElement element, string ns)
        {
            PolygonRecord polyrec = new PolygonRecord();

            // First throws when no outerBoundaryIs, LinearRing or coordinates child exists. The
            // exception skips this record and escapes to LoadKMLFile, which logs it and ends the
            // load.
            XElement outerBoundaryIsElement = element.Elements().First(pe => pe.Name.LocalName == "outerBoundaryIs");
            if (outerBoundaryIsElement != null)
            {
                XElement linearRingElement = outerBoundaryIsElement.Elements().First(pe => pe.Name.LocalName == "LinearRing");
                if (linearRingElement != null)
                {
                    XElement coordinatesElement = linearRingElement.Elements().First(pe => pe.Name.LocalName == "coordinates");
                    if (coordinatesElement != null)
                    {
                        string coordinatesText = coordinatesElement.Value;

                        try
                        {
                            // Pairs are split on single spaces only, so runs of spaces give empty
                            // segments, which the length check below drops.
                            string[] segments = coordinatesText.Split(' ');
                            if (segments.Length > 0)
                            {
                                PolygonPart polypart = new PolygonPart();
                                foreach (string seg in segments)
                                {
                                    string[] values2 = seg.Split(',');
                                    // Only segments with exactly two comma-separated values are
                                    // kept, so a lon,lat,alt triple is skipped; "10.5,52.1" gives
                                    // X 10.5 and Y 52.1.
                                    if (values2.Length == 2)
                                    {
                                        double xcoord = double.Parse(values2[0], CultureInfo.InvariantCulture);
                                        double ycoord = double.Parse(values2[1], CultureInfo.InvariantCulture);

                                        // Get Bounds
                                        if(_Xmax < xcoord)
                                        {
                                            _Xmax = xcoord;
                                        }
                                        if (_Xmin > xcoord)
                                        {
                                            _Xmin = xcoord;
                                        }
                                        if (_Ymax < ycoord)
                                        {
                                            _Ymax = ycoord;
                                        }
                                        if (_Ymin > ycoord)
                                        {
                                            _Ymin = ycoord;
                                        }

                                        PolygonPartPoint pp = new PolygonPartPoint(xcoord, ycoord);
                                        polypart.Points.Add(pp);
                                    }
                                }
                                // The whole ring becomes one part. A parse error before this line
                                // leaves the record with no parts, though bounds already widened
                                // by earlier points stay widened.
                                polyrec.Parts.Add(polypart);
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    }
                }
            }

            // The record is added even when empty, so PolygonRecords has one entry per Polygon
            // reached.
            PolygonRecords.Add(polyrec);
        }
    }
}

/*
 * Opens a KMZ zip archive, takes its first .kml entry and parses it with LINQ to XML, matching
 * elements by local name so that any KML namespace is read alike. Ground overlays become objects
 * carrying their image bytes from the archive and their LatLonBox edges, while screen overlays are
 * kept only when their image is found. Each placemark then adds one multipolygon made from all its
 * linear rings and one line string per LineString, all sharing the placemark's style colours and
 * width. An exception while opening or parsing is recorded as a diagnostic and leaves Loaded
 * false, though the lists may already hold what was read before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using SkiaSharp;

namespace RenraTec.GIS
{
    /// <summary>
    /// Reads a KMZ: its ground and screen overlays with their images, and its placemarks'
    /// polygons and line strings. Loaded tells whether reading worked; LoadKMZDiagnostics holds
    /// what went wrong.
    /// </summary>
    public class CRKmz
    {
        public bool Loaded { get; private set; }
        public List<string> LoadKMZDiagnostics { get; } = new List<string>();
        public List<ICRGIS_Overlay> Overlays { get; } = new List<ICRGIS_Overlay>();
        public List<CRMultiPolygon> MultiPolygons { get; } = new List<CRMultiPolygon>();
        public List<CRLineString> LineStrings { get; } = new List<CRLineString>();

        public CRKmz(string path)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(path))
                {
                    // The first entry whose name ends in .kml, in any case, is taken as the
                    // document; any further .kml entries are not read.
                    ZipArchiveEntry kmlEntry = zip.Entries.FirstOrDefault(e => e.FullName.EndsWith(".kml", StringComparison.OrdinalIgnoreCase));
                    if (kmlEntry == null)
                    {
                        // Returning here skips setting Loaded, so the object reports not loaded
                        // with only this diagnostic.
                        LoadKMZDiagnostics.Add("CRKmz: no .kml document in " + path);
                        return;
                    }

                    XDocument doc;
                    using (Stream s = kmlEntry.Open())
                    {
                        doc = XDocument.Load(s);
                    }

                    foreach (XElement e in doc.Descendants().Where(d => d.Name.LocalName == "GroundOverlay"))
                    {
                        // A missing LatLonBox gives null here; Number then returns 0 for each of
                        // the four edges.
                        XElement box = Child(e, "LatLonBox");
                        // Unlike screen overlays, a ground overlay is added even when its image is
                        // not in the archive, leaving Overlay null.
                        Overlays.Add(new CRGIS_GroundOverlay
                        {
                            OverlayFileName = Href(e),
                            Overlay = ReadImage(zip, Href(e)),
                            Latitude_North = Number(box, "north"),
                            Latitude_South = Number(box, "south"),
                            Longitude_East = Number(box, "east"),
                            Longitude_West = Number(box, "west"),
                            LastWriteTime = kmlEntry.LastWriteTime.DateTime
                        });
                    }

                    foreach (XElement e in doc.Descendants().Where(d => d.Name.LocalName == "ScreenOverlay"))
                    {
                        byte[] image = ReadImage(zip, Href(e));
                        if (image != null)
                        {
                            Overlays.Add(new CRGIS_ScreenOverlay { OverlayFileName = Href(e), Overlay = image });
                        }
                    }

                    foreach (XElement placemark in doc.Descendants().Where(d => d.Name.LocalName == "Placemark"))
                    {
                        ReadPlacemark(placemark);
                    }
                }

                Loaded = true;
            }
            catch (Exception ex)
            {
                LoadKMZDiagnostics.Add("CRKmz: " + path + ": " + ex.Message);
            }
        }

        private void ReadPlacemark(XElement placemark)
        {
            // Only a Style element directly under the placemark is read; since Child accepts null,
            // a missing Style or sub-element gives null colours and width rather than an error.
            XElement style = Child(placemark, "Style");
            SKColor? fill = Color(Child(Child(style, "PolyStyle"), "color"));
            SKColor? stroke = Color(Child(Child(style, "LineStyle"), "color"));
            XElement width = Child(Child(style, "LineStyle"), "width");

            List<CRPolygon> rings = new List<CRPolygon>();
            // Polygons are found at any depth, so those inside a MultiGeometry count too; outer
            // and inner boundary rings alike become plain CRPolygons in one list.
            foreach (XElement polygon in placemark.Descendants().Where(d => d.Name.LocalName == "Polygon"))
            {
                foreach (XElement ring in polygon.Descendants().Where(d => d.Name.LocalName == "LinearRing"))
                {
                    rings.Add(new CRPolygon { Points = Coordinates(Child(ring, "coordinates")) });
                }
            }
            // A placemark with no rings adds no multipolygon.
            if (rings.Count > 0)
            {
                MultiPolygons.Add(new CRMultiPolygon(rings)
                {
                    FillColor = fill,
                    StrokeColor = stroke,
                    StrokeWidth = width == null ? (int?)null : (int)Math.Round(double.Parse(width.Value, CultureInfo.InvariantCulture))
                });
            }

            // Each LineString becomes its own CRLineString, with the same stroke colour and the
            // unrounded float width.
            foreach (XElement line in placemark.Descendants().Where(d => d.Name.LocalName == "LineString"))
            {
                LineStrings.Add(new CRLineString(Coordinates(Child(line, "coordinates")))
                {
                    StrokeColor = stroke,
                    StrokeWidth = width == null ? (float?)null : float.Parse(width.Value, CultureInfo.InvariantCulture)
                });
            }
        }

        private static XElement Child(XElement e, string name)
        {
            // Takes the first direct child with that local name; a null parent yields null, which
            // lets lookups be chained.
            return e?.Elements().FirstOrDefault(c => c.Name.LocalName == name);
        }

        private static string Href(XElement overlay)
        {
            // The icon's href, trimmed, or an empty string when Icon or href is absent.
            return Child(Child(overlay, "Icon"), "href")?.Value.Trim() ?? "";
        }

        private static double Number(XElement e, string name)
        {
            XElement c = Child(e, name);
            // Parsed with the invariant culture so "45.5" reads as 45.5 everywhere; a missing
            // element gives 0, a malformed one throws.
            return c == null ? 0 : double.Parse(c.Value.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The image that the href names inside the archive; names written with backslashes or
        /// in another case are matched too.
        /// </summary>
        private static byte[] ReadImage(ZipArchive zip, string href)
        {
            // For example an href of Images\A.PNG matches an entry named images/a.png, since both
            // sides get forward slashes and compare ignoring case.
            string name = href.Replace('\\', '/');
            ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => string.Equals(e.FullName.Replace('\\', '/'), name, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
            {
                return null;
            }
            using (Stream s = entry.Open())
            using (MemoryStream m = new MemoryStream())
            {
                // Copying into memory keeps the bytes usable after the archive is disposed at the
                // end of the constructor.
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        /// <summary>
        /// KML "lon,lat[,alt]" tuples, separated by white space; X is longitude, Y latitude.
        /// </summary>
        private static List<CRPoint> Coordinates(XElement e)
        {
            List<CRPoint> points = new List<CRPoint>();
            if (e == null)
            {
                return points;
            }
            // Removing empty entries lets several spaces or line breaks sit between tuples.
            foreach (string tuple in e.Value.Split(new[] { ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] values = tuple.Split(',');
                // Altitude is ignored and tuples with fewer than two values are skipped:
                // "-93.2,44.9,0" gives X -93.2, Y 44.9.
                if (values.Length >= 2)
                {
                    points.Add(new CRPoint(double.Parse(values[0], CultureInfo.InvariantCulture), double.Parse(values[1], CultureInfo.InvariantCulture)));
                }
            }
            return points;
        }

        /// <summary>
        /// KML colours are hex aabbggrr.
        /// </summary>
        private static SKColor? Color(XElement e)
        {
            // Anything but exactly eight characters gives no colour.
            if (e == null || e.Value.Trim().Length != 8)
            {
                return null;
            }
            // A value that is not valid hex throws here and ends the load.
            uint abgr = uint.Parse(e.Value.Trim(), NumberStyles.HexNumber);
            // For "ff0000ff" the low byte 0xff is red, green and blue are 0 and the top byte 0xff
            // is alpha, giving opaque red.
            return new SKColor((byte)(abgr & 0xff), (byte)((abgr >> 8) & 0xff), (byte)((abgr >> 16) & 0xff), (byte)(abgr >> 24));
        }
    }
}

// These tests run the GIS and water-model jobs. The files they call build only together with
// ICRDataContext/IField (RenraTec core) and CRGeometries.cs (3D viewer issue); until those are
// in the build the tests are compiled out. Remove the #if when they are.
#if GIS_JOBS_BUILT
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;
using RenraTec.GIS;
using RenraTec.GIS.MultiKMZExport;
using RenraTec.GIS.SurferGrid;
using Xunit;

namespace RenraTec.Tests
{
    public class GisTests : IDisposable
    {
        readonly string dir = Directory.CreateTempSubdirectory("gis").FullName;

        public void Dispose() => Directory.Delete(dir, true);

        // Four readings on a field near 52 N, 106 W, in latitude/longitude.
        static List<GridPoint> Readings() => new List<GridPoint>
        {
            new GridPoint(-106.001, 52.001, 10), new GridPoint(-106.000, 52.001, 20),
            new GridPoint(-106.001, 52.000, 30), new GridPoint(-106.000, 52.000, 40),
        };

        [Fact]
        public void SurferGridIsInterpolatedSavedAndLoaded()
        {
            Grid grid = Grid.MakeGridFromPointCloud(Readings(), 10, 40, PointSpreadType.Circle);
            Assert.True(grid.XCols > 1 && grid.YRows > 1);
            Assert.InRange(grid.Points.Where(p => !grid.IsNullValueForThisGrid(p.Value)).Average(p => p.Value), 10, 40);

            string path = Path.Combine(dir, "field.grd");
            grid.SaveGrid(path);
            Grid loaded = Grid.LoadGrid(path);

            Assert.Equal(grid.XCols, loaded.XCols);
            Assert.Equal(grid.YRows, loaded.YRows);
            Assert.Equal(grid.Points.Select(p => (float)p.Value).OrderBy(v => v), loaded.Points.Select(p => (float)p.Value).OrderBy(v => v));
            Assert.True(File.Exists(Path.Combine(dir, "field.gdw")) && File.Exists(Path.Combine(dir, "field.COL_TAB")));
        }

        [Fact]
        public void GridIsExportedToKmzWithKmlAndOverlayPng()
        {
            Grid grid = Grid.MakeGridFromPointCloud(Readings(), 10, 40, PointSpreadType.Circle);
            grid.SaveGrid(Path.Combine(dir, "yield.grd"));

            grdFile grd = new grdFile(dir, "yield", "");
            grd.pointfabric.LoadUTM(grid.UTMZone, true);
            grd.CreateKmz(dir, true, "", "Rainbow", "", "", "Yield");

            string kmz = Path.Combine(dir, "yield.kmz");
            using (ZipArchive zip = ZipFile.OpenRead(kmz))
            {
                Assert.Contains(zip.Entries, e => e.FullName == "doc.kml");
                Assert.Contains(zip.Entries, e => e.FullName == "files/yield.png");
                Assert.Contains(zip.Entries, e => e.FullName == "files/legend.png");
            }
            CRKmz read = new CRKmz(kmz);
            Assert.True(read.Loaded);
            CRGIS_GroundOverlay overlay = read.Overlays.OfType<CRGIS_GroundOverlay>().Single();
            Assert.InRange(overlay.Latitude_North, 52.0, 52.01);
            Assert.InRange(overlay.Longitude_West, -106.01, -106.0);
            Assert.NotNull(SkiaSharp.SKBitmap.Decode(overlay.Overlay));
        }

        [Fact]
        public void ShapefileIsReadAndWrittenAsWktAndGeoJson()
        {
            ShapeFile shp = new ShapeFile { ShapeType = ShapeType.Polygon };
            PolygonPart ring = new PolygonPart();
            foreach ((double x, double y) in new[] { (-106.0, 52.0), (-106.0, 52.1), (-105.9, 52.1), (-105.9, 52.0), (-106.0, 52.0) })
                ring.Points.Add(new PolygonPartPoint(x, y));
            shp.Records.Add(new PolygonRecord { Parts = { ring } });
            string path = Path.Combine(dir, "field.shp");
            File.WriteAllBytes(path, shp.GetBytes().shpbytes);

            ShapeFile read = ShapeFile.LoadShapeFile(path, "");
            string wkt = read.ToWKT();
            Assert.StartsWith("MULTIPOLYGON (((", wkt);
            Assert.True(new RenraTec.GIS.WKT.CRWKT_MultiPolygon(wkt).ContainsPoint(52.05, -105.95));

            JObject feature = JObject.Parse(FormatConverters.GetGeoJsonFromWKT(wkt, new Dictionary<string, string> { { "Name", "North" } }));
            Assert.Equal("MultiPolygon", (string)feature["geometry"]["type"]);
            Assert.Equal(5, feature["geometry"]["coordinates"][0][0].Count());
            Assert.Equal("North", (string)feature["properties"]["Name"]);
            Assert.StartsWith("MULTIPOLYGON", FormatConverters.GetWKTFromGeoJson(feature.ToString()));
        }
    }
}
#endif

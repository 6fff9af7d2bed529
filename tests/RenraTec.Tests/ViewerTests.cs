/*
 * Exercises two 3D pieces end to end. The first writes a small terrain mesh to a COLLADA file and
 * reads it back by following the file's own id references from the triangle list down to the
 * position floats. The second packs a ground overlay and its image into a KMZ and gives it to a
 * viewer subclass that exposes its scene. It runs the viewer for two frames, then checks the
 * overlay's quad, its texture pixels and the label placed at the overlay's centre.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using RenraTec.TD;
using RenraTec.TD.COLLADA;
using SkiaSharp;
using Urho;
using Urho.Gui;
using Urho.Urho2D;
using Xunit;

namespace RenraTec.Tests
{
    public class ViewerTests
    {
        [Fact]
        public void ColladaExportHoldsTheGridsVerticesAndTriangles()
        {
            // A 4 x 3 grid of vertices of 8 floats (position, normal, texture coordinates), two
            // triangles per cell.
            var vertexData = new List<float>();
            var indexData = new List<uint>();
            // Row z and column x give position (x, x*z + 0.5, z), so heights differ per vertex and
            // a wrong position order would show in the comparison at the end.
            for (int z = 0; z < 3; z++)
                for (int x = 0; x < 4; x++)
                    vertexData.AddRange(new float[] { x, x * z + .5f, z, 0, 1, 0, x / 3f, z / 2f });
            // Each row of cells starts at vertex z*4, and each of its 3 cells adds triangles (i,
            // i+1, i+4) and (i+4, i+1, i+5): 2 rows × 3 cells × 2 = 12 triangles.
            for (uint z = 0; z < 2; z++)
                for (uint i = z * 4; i < z * 4 + 3; i++)
                    indexData.AddRange(new[] { i, i + 1, i + 4, i + 4, i + 1, i + 5 });
            // A fresh GUID name keeps parallel or repeated runs from reading each other's files.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dae");

            COLLADAExporter.ExportCOLLADA(path, vertexData.ToArray(), indexData.ToArray());

            // Follow the file's own references: triangles -> vertices -> positions source -> float array.
            XNamespace ns = "http://www.collada.org/2005/11/COLLADASchema";
            // References in COLLADA are written as "#id", so the leading hash is stripped before
            // looking the id up.
            string Ref(XElement e) => ((string)e.Attribute("source")).TrimStart('#');
            // Reloads the file on every call, so each lookup reads what was written to disk.
            XElement ById(string name, string id) => XDocument.Load(path).Descendants(ns + name).Single(e => (string)e.Attribute("id") == id);
            var triangles = XDocument.Load(path).Descendants(ns + "triangles").Single();
            Assert.Equal("12", (string)triangles.Attribute("count"));
            Assert.Equal(string.Join(" ", indexData), (string)triangles.Element(ns + "p"));
            var vertexInput = triangles.Elements(ns + "input").Single(i => (string)i.Attribute("semantic") == "VERTEX");
            var positions = ById("source", Ref(ById("vertices", Ref(vertexInput)).Element(ns + "input")));
            var values = ById("float_array", Ref(positions.Descendants(ns + "accessor").Single())).Value.Split(' ');
            // Only the first three floats of each 8-float vertex, its position, are expected in
            // the positions array, in vertex order.
            Assert.Equal(Enumerable.Range(0, 12).SelectMany(v => vertexData.Skip(v * 8).Take(3)),
                values.Select(v => float.Parse(v, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Gives the test read access to the viewer's Scene through Root.
        /// </summary>
        private class SceneViewer : EarthViewer
        {
            public SceneViewer(ViewerOptions options) : base(options) { }
            public Scene Root => Scene;
        }

        [Fact]
        public void ViewerBuildsItsSceneForAKmzLayer()
        {
            // A KMZ whose ground overlay is an 8 x 4 red image over a field.
            var kmz = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".kmz");
            using (var zip = ZipFile.Open(kmz, ZipArchiveMode.Create))
            {
                using (var kml = new StreamWriter(zip.CreateEntry("doc.kml").Open()))
                    kml.Write("<kml xmlns='http://www.opengis.net/kml/2.2'><GroundOverlay><Icon><href>field.png</href></Icon>" +
                        "<LatLonBox><north>50.6</north><south>50.4</south><east>-104.3</east><west>-104.7</west></LatLonBox></GroundOverlay></kml>");
                using (var bitmap = new SKBitmap(8, 4))
                using (var entry = zip.CreateEntry("field.png").Open())
                {
                    // Red 200 is checked later as 200/255 in the texture, showing the image
                    // reached the GPU texture unchanged.
                    bitmap.Erase(new SKColor(200, 40, 40));
                    bitmap.Encode(SKEncodedImageFormat.Png, 100).SaveTo(entry);
                }
            }
            var overlay = new OverlayVisual("field");
            overlay.LayerSet.Layers.Add(new Layer(kmz, 100, SKColors.Black));
            // The overlay list is the only layer source given to the viewer.
            var viewer = new SceneViewer(new ViewerOptions("Data", Path.GetTempPath(), Urho.Color.Black, false, null)
            {
                Overlays = new List<OverlayVisual> { overlay }
            });

            // On the second frame the scene holds what the first frame put in it.
            Node overlays = null, text = null;
            int frames = 0;
            viewer.Updated += (sender, e) =>
            {
                // The first update only builds the scene, so inspection waits for the second.
                if (++frames < 2) return;
                overlays = viewer.Root.Children.Single(n => n.Name == "Overlays");
                text = viewer.Root.Children.Single(n => n.Name == "Text");
                // The assertions below rely on Run returning once this handler calls Exit.
                viewer.Exit();
            };
            viewer.Run();

            var model = overlays.GetComponent<StaticModel>();
            // The ground overlay is drawn as a single quad, hence 4 vertices.
            Assert.Equal(4u, model.Model.GetGeometry(0, 0).VertexBuffers[0].VertexCount);
            var image = new Urho.Resources.Image();
            Assert.True(((Texture2D)model.Material.GetTexture(TextureUnit.Diffuse)).GetImage(image));
            Assert.Equal((8, 4), (image.Width, image.Height));
            Assert.Equal(200 / 255f, image.GetPixel(3, 2).R, 3);
            // The label is the box centre to three places: (50.6 + 50.4) / 2 = 50.500 and (-104.3
            // + -104.7) / 2 = -104.500.
            Assert.Equal("50.500 -104.500", text.Children.Single().GetComponent<Text3D>().Text);
        }
    }
}

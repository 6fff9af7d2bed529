using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RenraTec.TD.COLLADA;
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
            for (int z = 0; z < 3; z++)
                for (int x = 0; x < 4; x++)
                    vertexData.AddRange(new float[] { x, x * z + .5f, z, 0, 1, 0, x / 3f, z / 2f });
            for (uint z = 0; z < 2; z++)
                for (uint i = z * 4; i < z * 4 + 3; i++)
                    indexData.AddRange(new[] { i, i + 1, i + 4, i + 4, i + 1, i + 5 });
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dae");

            COLLADAExporter.ExportCOLLADA(path, vertexData.ToArray(), indexData.ToArray());

            // Follow the file's own references: triangles -> vertices -> positions source -> float array.
            XNamespace ns = "http://www.collada.org/2005/11/COLLADASchema";
            string Ref(XElement e) => ((string)e.Attribute("source")).TrimStart('#');
            XElement ById(string name, string id) => XDocument.Load(path).Descendants(ns + name).Single(e => (string)e.Attribute("id") == id);
            var triangles = XDocument.Load(path).Descendants(ns + "triangles").Single();
            Assert.Equal("12", (string)triangles.Attribute("count"));
            Assert.Equal(string.Join(" ", indexData), (string)triangles.Element(ns + "p"));
            var vertexInput = triangles.Elements(ns + "input").Single(i => (string)i.Attribute("semantic") == "VERTEX");
            var positions = ById("source", Ref(ById("vertices", Ref(vertexInput)).Element(ns + "input")));
            var values = ById("float_array", Ref(positions.Descendants(ns + "accessor").Single())).Value.Split(' ');
            Assert.Equal(Enumerable.Range(0, 12).SelectMany(v => vertexData.Skip(v * 8).Take(3)),
                values.Select(v => float.Parse(v, CultureInfo.InvariantCulture)));
        }
    }
}

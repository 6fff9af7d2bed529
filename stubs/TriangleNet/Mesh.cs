// Stand-in for Triangle.NET (TriangleNet.Mesh, TriangleNet.Topology.Triangle): Delaunay triangulation through NetTopologySuite.
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;
using TriangleNet.Geometry;
using Triangle = TriangleNet.Topology.Triangle;

namespace TriangleNet
{
    public interface IMesh
    {
        ICollection<Triangle> Triangles { get; }
    }

    public class Mesh : IMesh
    {
        /// <summary>The distinct input vertices, each with its index as ID.</summary>
        public List<Vertex> vertices = new List<Vertex>();
        public List<Triangle> triangles = new List<Triangle>();
        public ICollection<Triangle> Triangles { get { return triangles; } }

        internal Mesh(IEnumerable<Vertex> points)
        {
            var byCoordinate = new Dictionary<Coordinate, Vertex>();
            foreach (var p in points)
            {
                var c = new Coordinate(p.X, p.Y);
                if (byCoordinate.ContainsKey(c)) continue;
                p.ID = vertices.Count;
                vertices.Add(p);
                byCoordinate[c] = p;
            }
            // Fewer than three distinct points leave the mesh empty here. Triangle.NET throws when
            // it is given fewer than three input vertices.
            if (vertices.Count < 3) return;
            var builder = new DelaunayTriangulationBuilder();
            builder.SetSites(byCoordinate.Keys);
            var tris = builder.GetTriangles(new GeometryFactory());
            for (int i = 0; i < tris.NumGeometries; i++)
            {
                var ring = tris.GetGeometryN(i).Coordinates;
                var t = new Triangle();
                for (int k = 0; k < 3; k++) t.vertices[k] = byCoordinate[new Coordinate(ring[k].X, ring[k].Y)];
                triangles.Add(t);
            }
        }
    }
}

namespace TriangleNet.Topology
{
    public class Triangle
    {
        public Vertex[] vertices = new Vertex[3];
    }
}

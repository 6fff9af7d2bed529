// Stand-in for Triangle.NET (TriangleNet.Geometry): the points, vertices and point sets the callers build.
using System.Collections.Generic;
using TriangleNet.Meshing;

namespace TriangleNet.Geometry
{
    public class Point
    {
        public double x;
        public double y;
        public int ID { get; set; }
        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public Point() { }
        public Point(double x, double y) { this.x = x; this.y = y; }
    }

    public class Vertex : Point
    {
        public Vertex() { }
        public Vertex(double x, double y) : base(x, y) { }
    }

    public interface IPolygon
    {
        List<Vertex> Points { get; }
        IMesh Triangulate(ConstraintOptions options, QualityOptions quality);
    }

    public class Polygon : IPolygon
    {
        public List<Vertex> Points { get; } = new List<Vertex>();

        /// <summary>Plain Delaunay triangulation of the points (no constraints, no refinement).</summary>
        public IMesh Triangulate(ConstraintOptions options, QualityOptions quality)
        {
            return new Mesh(Points);
        }
    }
}

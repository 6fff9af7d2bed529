// Stand-in for Triangle.NET (TriangleNet.Meshing): the option classes passed to Triangulate.
namespace TriangleNet.Meshing
{
    public class ConstraintOptions { }

    public class QualityOptions { }
}

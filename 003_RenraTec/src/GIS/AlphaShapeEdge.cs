/*
 * A mutable edge given by its two endpoint points, A and B.
 */
namespace RenraTec.GIS
{
    public class AlphaShapeEdge
    {
        public AlphaShapePointF A { get; set; }
        public AlphaShapePointF B { get; set; }
    }
}

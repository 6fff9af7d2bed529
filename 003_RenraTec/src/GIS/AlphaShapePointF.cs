/*
 * A mutable reference-type point with X and Y held as public double fields.
 */
namespace RenraTec.GIS
{
    public class AlphaShapePointF
    {
        public double X;
        public double Y;

        public AlphaShapePointF(double x1, double y1)
        {
            X = x1;
            Y = y1;
        }
    }
}

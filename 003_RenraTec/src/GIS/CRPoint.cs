/*
 * Mutable coordinate holders: CRPointD with X and Y doubles, used for both meters and pixels, and
 * CRPoint3D, which adds Z and defaults to the origin.
 */
namespace RenraTec.GIS
{
    public class CRPointD
    {
		public CRPointD(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }
        public double X { get; set; }
        public double Y { get; set; }
    }

	public class CRPoint3D
	{
        public CRPoint3D()
        {
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
        }
		public CRPoint3D(double X, double Y, double Z)
		{
			this.X = X;
			this.Y = Y;
			this.Z = Z;
		}
		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }
	}
}

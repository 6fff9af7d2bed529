/*
 * Holds tile coordinates with a zoom: CRTileInfo uses integer tile indexes, and CRTilePosition
 * uses fractional positions.
 */
namespace RenraTec.GIS
{
	public struct CRTileInfo
	{
		public CRTileInfo(int x, int y, int z)
		{
			// Zeroes every field first, which lets this struct constructor assign through its
			// auto-property setters.
			this = new CRTileInfo();
			X = x;
			Y = y;
			Z = z;
		}

		public int X { get; set; }

		public int Y { get; set; }

		public int Z { get; set; }
	}

	public class CRTilePosition
	{
		public CRTilePosition()
		{ }

		public CRTilePosition(double x, double y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}


		public double X { get; set; }

		public double Y { get; set; }

		public double Z { get; set; }
	}


}

/*
 * Extension methods on CRTilePosition that truncate a fractional tile position to whole tile
 * numbers, turn a position into latitude and longitude with the inverse Web Mercator tile formula,
 * and shift a position by a pixel offset on 256-pixel tiles.
 */
using System;

namespace RenraTec.GIS
{
	public static class CRTilePosition_Manager
	{
		public static CRTileInfo TileInfo(this CRTilePosition tilePosition)
		{
			return new CRTileInfo((int)tilePosition.X, (int)tilePosition.Y, (int)tilePosition.Z);
		}

		public static CRLatLon GetLatLonFromTilePosition(this CRTilePosition tilePosition)
		{
			CRLatLon ret = new CRLatLon();

			var n = Math.PI - (2.0 * Math.PI * (double)tilePosition.Y) / Math.Pow(2.0, (double)tilePosition.Z);
			ret.Lon = (float)((double)tilePosition.X / Math.Pow(2.0, (double)tilePosition.Z) * 360.0 - 180.0);
			ret.Lat = (float)(180.0 / Math.PI * Math.Atan(Math.Sinh(n)));

			return ret;
		}

		public static CRTilePosition GetTilePosition_Offset(this CRTilePosition crTilePosition, double pixels_x_offset, double pixels_y_offset)
		{
			CRTilePosition ret = new CRTilePosition();

			// Pixels are added in pixel space and divided back into tile units, so X = 3.5 with a
			// 128-pixel offset gives (896 + 128) / 256 = 4.0.
			ret.X = (crTilePosition.X * 256 + (double)pixels_x_offset) / 256;
			ret.Y = (crTilePosition.Y * 256 + (double)pixels_y_offset) / 256;
			ret.Z = crTilePosition.Z;

			return ret;
		}
	}
}

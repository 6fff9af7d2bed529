using System;

#if __IOS__
using Foundation;
#endif

#if __ANDROID__
using Android.Content;
using Android.Content.Res;
using Android.Locations;
using Android.Widget;
#endif


namespace RenraTec.GIS
{
	public class CRWebMercator
	{
		private const int TileSize = 256;
		public const int EarthRadius = 6378137;
		public const int EarthCircumference = (int)(EarthRadius * 2 * Math.PI); // 40075016
		private const double InitialResolution = (2 * Math.PI * EarthRadius) / TileSize;
		private const double OriginShift = 2 * Math.PI * EarthRadius / 2.0;

		public static CRPoint LatLonToMeters(double lat, double lon)
		{
			CRPoint ret = new CRPoint();

			ret.X = lon * OriginShift / 180;
			ret.Y = Math.Log(Math.Tan((90d + lat) * Math.PI / 360.0)) / (Math.PI / 180);
			ret.Y = (ret.Y * OriginShift / 180);

			return ret;
		}

		public static CRLatLon MetersToLatLon(CRPoint m)
		{
			var x = m.X;
			var y = m.Y;

			var ret = new CRLatLon();

			ret.Lon = (x / OriginShift) * 180;
			ret.Lat = (y / OriginShift) * 180;

			ret.Lat = 180 / Math.PI * (2 * Math.Atan(Math.Exp(ret.Lat * Math.PI / 180)) - Math.PI / 2.0);

			return ret;
		}

		public static CRTilePosition GetTilePositionAtLatLon(int zoom, double latitude, double longitude)
		{
			return new CRTilePosition()
			{
				X = (float)((1 << zoom) * (longitude + 180.0) / 360.0),
				Y = (float)((1 << zoom) * (1.0 - Math.Log(Math.Tan(latitude * Math.PI / 180.0) + 1.0 / Math.Cos(latitude * Math.PI / 180.0)) / Math.PI) / 2.0),
				Z = zoom
			};
		}

		public static CRTileInfo GetTileAtLatLon(int zoom, double latitude, double longitude)
		{
			return GetTilePositionAtLatLon(zoom, latitude, longitude).TileInfo();
		}

		public static double GetLongitudeFromTile(int x, int zoom)
		{
			return (double)x / Math.Pow(2.0, zoom) * 360.0 - 180;
		}

		public static double GetLatitudeFromTile(int y, int zoom)
		{
			double n = Math.PI - ((2.0 * Math.PI * (double)y) / Math.Pow(2.0, zoom));
			return 180.0 / Math.PI * Math.Atan(Math.Sinh(n));
		}
	}
}

/*
 * A lat/lon bounding box that grows as points or other boxes are added. Extension methods copy it
 * and pad it, and it can report its center. A companion class computes great-circle distance and
 * wraps tile lookups that delegate to CRWebMercator.
 */
using System;

namespace RenraTec.GIS
{
    public class CRLatLonBounds
    {
        /// <summary>
        /// Starts inverted so the first AddPoint sets all four edges. For a box still empty,
        /// CenterPoint overflows to negative infinity.
        /// </summary>
        public CRLatLonBounds()
        {
            this.MaxLat = double.MinValue;
            this.MinLat = double.MaxValue;
            this.MaxLon = double.MinValue; 
            this.MinLon = double.MaxValue;
        }

        public double MaxLat { get; set; }
        public double MinLat { get; set; }
        public double MaxLon { get; set; }
        public double MinLon { get; set; }

        public void AddPoint(CRLatLon latlon)
        {
            if (latlon.Lat > MaxLat)
            {
                MaxLat = latlon.Lat;
            }

            if (latlon.Lat < MinLat)
            {
                MinLat = latlon.Lat;
            }

            if (latlon.Lon > MaxLon)
            {
                MaxLon = latlon.Lon;
            }

            if (latlon.Lon < MinLon)
            {
                MinLon = latlon.Lon;
            }
        }

        /// <summary>
        /// Merges another box edge by edge. Merging an empty box changes nothing, because its
        /// inverted values never win a comparison.
        /// </summary>
        public void AddBounds(CRLatLonBounds bounds)
        {
            if (bounds.MaxLat > MaxLat)
            {
                MaxLat = bounds.MaxLat;
            }

            if (bounds.MinLat < MinLat)
            {
                MinLat = bounds.MinLat;
            }

            if (bounds.MaxLon > MaxLon)
            {
                MaxLon = bounds.MaxLon;
            }

            if (bounds.MinLon < MinLon)
            {
                MinLon = bounds.MinLon;
            }
        }


        /// <summary>
        /// Arithmetic midpoint of each range, so longitudes -10 to 30 give 10.
        /// </summary>
        public CRLatLon CenterPoint()
        {
            double centerLat = MinLat + (MaxLat - MinLat) / 2;
            double centerLon = MinLon + (MaxLon - MinLon) / 2;

            return new CRLatLon(centerLat, centerLon);
        }
    }



    public static class CRLatLonBounds_Manager
    {
        public static CRLatLonBounds Clone(this CRLatLonBounds bounds)
        {
            return new CRLatLonBounds
            {
                MaxLat = bounds.MaxLat,
                 MinLat = bounds.MinLat,
                 MaxLon = bounds.MaxLon,
                 MinLon = bounds.MinLon
            };
        }

        /// <summary>
        /// paddingPct is a percent of the span added on each side, so latitudes 10 to 20 padded by
        /// 10 become 9 to 21. The work is done on a clone and the original is unchanged. A
        /// zero-width range gets no padding.
        /// </summary>
        public static CRLatLonBounds AddPadding(this CRLatLonBounds bounds, double paddingPct)
        {
            CRLatLonBounds newBounds = bounds.Clone();
            double LatDiff = bounds.MaxLat - bounds.MinLat;
            double LonDiff = bounds.MaxLon - bounds.MinLon;

            newBounds.MaxLat += LatDiff * paddingPct / 100;
            newBounds.MinLat -= LatDiff * paddingPct / 100;
            newBounds.MaxLon += LonDiff * paddingPct / 100;
            newBounds.MinLon -= LonDiff * paddingPct / 100;

            return newBounds;
        }
    }

    public static class CRLatLon_Manager
    {
        /// <summary>
        /// Uses the spherical law of cosines: the central angle in degrees times 60 times 1.1515
        /// gives the value the 'M' case returns unchanged. Two points one degree apart on a
        /// meridian give 69.09, or about 111.19 for 'K'.
        /// </summary>
        public static double DistanceTo(double lat1, double lon1, double lat2, double lon2, char unit = 'K')
        {
            double rlat1 = Math.PI * lat1 / 180;
            double rlat2 = Math.PI * lat2 / 180;
            double theta = lon1 - lon2;
            double rtheta = Math.PI * theta / 180;
            double dist =
            Math.Sin(rlat1) * Math.Sin(rlat2) + Math.Cos(rlat1) *
            Math.Cos(rlat2) * Math.Cos(rtheta);
            dist = Math.Acos(dist);
            dist = dist * 180 / Math.PI;
            dist = dist * 60 * 1.1515;


            // An unrecognized unit letter falls through and returns the same value as 'M'.
            switch (unit)
            {
                case 'K': //Kilometers -> default
                    return dist * 1.609344;
                case 'N': //Nautical Miles 
                    return dist * 0.8684;
                case 'M': //Statute Miles
                    return dist;
                case 'm': //meters
                    return dist * 1609.344;
                case 'L': //Statute Miles
                    return dist;
            }

            return dist;
        }

        /// <summary>
        /// Both wrappers only reorder arguments, passing zoom first and then lat and lon to
        /// CRWebMercator.
        /// </summary>
        public static CRTileInfo GetTileAtLatLon(this CRLatLon crLatLon, int zoom)
        {
            return CRWebMercator.GetTileAtLatLon(zoom, crLatLon.Lat, crLatLon.Lon);
        }

        public static CRTilePosition GetTilePositionAtLatLon(this CRLatLon crLatLon, int zoom)
        {
            return CRWebMercator.GetTilePositionAtLatLon(zoom, crLatLon.Lat, crLatLon.Lon);
        }
    }
}

/*
 * A serializable latitude/longitude pair whose text form is blank for a NaN latitude or the exact
 * 0,0 point.
 */
using System;


namespace RenraTec.GIS
{
    [Serializable]
    public class CRLatLon
    {
        public CRLatLon()
        { }

        public CRLatLon(double lat, double lon)
        {
            this.Lat = lat;
            this.Lon = lon;
        }
        public double Lat { get; set; }

        public double Lon { get; set; }

        public override string ToString()
        {
            string str;
            // Otherwise both values get six decimals with a space between, so 12.5 and -3 give
            // "12.500000 -3.000000", using the current culture's decimal separator.
            if ((Double.IsNaN(this.Lat)) || ((this.Lon == 0) && (this.Lat == 0)))
                str = "";
            else
                str = String.Format("{0:0.000000} {1:0.000000}", this.Lat, this.Lon);
            return str;
        }
    }
}

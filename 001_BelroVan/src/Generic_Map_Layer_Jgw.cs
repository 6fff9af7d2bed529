/*
 * Places a georeferenced JPEG on the map as a ground overlay. It reads the affine coefficients
 * from the .jgw file, the UTM zone from the matching .prj file and the pixel size of the matching
 * .jpg or .jpeg. It then converts two opposite corners from UTM to latitude and longitude, and
 * hands the image bytes with those four edges to the view, whose returned bounds become the
 * result.
 */
using RenraTec.GIS;
using RenraTec.Images;
using RenraTec.Models;
using System;
using System.Globalization;
using System.IO;

namespace BelroVan
{
    public class Generic_Map_Layer_Jgw : IGeneric_Map_Layer
    {
        protected ICRDataContext dataContext;


        public Generic_Map_Layer_Jgw(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public Generic_Map_LoadLayer_Result Display(string localPath, ICRMapView cRMapView)
        {
            Generic_Map_LoadLayer_Result result = new Generic_Map_LoadLayer_Result();
            if (dataContext != null)
            {
                bool useARGB_OnIOS = false;
                // A missing .jgw file leaves every coefficient at 0, so both corners convert from
                // the same UTM point.
                BelroVan.CRJgw jgw_Image = new CRJgw(localPath);

                System.Console.WriteLine("In DisplayJGW: " + jgw_Image.ToString());

                BelroVan.CRPrj jgw_Prj = new CRPrj(localPath.Replace(".jgw", ".prj"));
                System.Console.WriteLine("In DisplayJGW: " + jgw_Prj.ToString());
                // Sidecar names are made by replacing the text .jgw in the path. The .jpg file is
                // preferred, and .jpeg is used only when no .jpg exists.
                string jpegFile = localPath.Replace(".jgw", ".jpg");
                string jpeg2File = localPath.Replace(".jgw", ".jpeg");
                if (!File.Exists(jpegFile))
                {
                    jpegFile = jpeg2File;
                }
                ICRJpg raster_litmus = Global.CRJpg_Factory.GetICRJpg(jpegFile, useARGB_OnIOS);

                //Get upper left corner of raster and lower bounds of raster and convert from UTM values to lat lon values.
                double ul_x = jgw_Image.C;
                double ul_y = jgw_Image.F;
                // Only the pixel steps A and E and the origin C, F are used, so the rotation terms
                // B and D are ignored and the overlay stays axis-aligned. Example: C=500000, A=0.5
                // and a 2000-pixel width give lower_x=501000; F=4649000, E=-0.5 and a 1000-pixel
                // height give lower_y=4648500.
                double lower_x = ul_x + raster_litmus.Width * jgw_Image.A;
                double lower_y = ul_y + raster_litmus.Height * jgw_Image.E;
                // Converts the corner at the far x and the top y, which is read below as the north
                // latitude and the east longitude. The zone text must parse as an integer, or
                // int.Parse throws.
                CRLatLon upperLeftLatLon = new RenraTec.GIS.LatLngUTMConverter().convertUtmToLatLng(lower_x, ul_y, int.Parse(jgw_Prj.utm_zone, CultureInfo.InvariantCulture), true);
                // Converts the corner at the origin x and the bottom y, which is read below as the
                // south latitude and the west longitude.
                CRLatLon lowerRightLatLon = new RenraTec.GIS.LatLngUTMConverter().convertUtmToLatLng(ul_x, lower_y, int.Parse(jgw_Prj.utm_zone, CultureInfo.InvariantCulture), true);
                double northLatitude = upperLeftLatLon.Lat;
                double eastLongitude = upperLeftLatLon.Lon;
                double southLatitude = lowerRightLatLon.Lat;
                double westLongitude = lowerRightLatLon.Lon;
                CRGIS_GroundOverlay crGIS_GroundOverlay = new CRGIS_GroundOverlay();
                // The whole JPEG file is read into memory and passed to the view as the overlay
                // image.
                byte[] insideImage = File.ReadAllBytes(jpegFile);
                crGIS_GroundOverlay.Overlay = insideImage;
                crGIS_GroundOverlay.OverlayFileName = jpegFile;
                crGIS_GroundOverlay.Latitude_North = northLatitude;
                crGIS_GroundOverlay.Latitude_South = southLatitude;
                crGIS_GroundOverlay.Longitude_East = eastLongitude;
                crGIS_GroundOverlay.Longitude_West = westLongitude;
                CRMapView_AddOverlayResult retOverlayResult = cRMapView.AddOverlay(crGIS_GroundOverlay);
                result.Bounds.AddBounds(retOverlayResult.Bounds);

            }
            return result;
        }
    }
}

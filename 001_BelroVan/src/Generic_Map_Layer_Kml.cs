/*
 * Draws the polygons of a KML file on the map view with a red outline of width 1.0 and a
 * transparent fill. Before drawing, it switches the view to the hybrid map type, turns on the
 * location display, its button and the compass, and disables rotation gestures. The result's
 * bounds come from the view.
 */
using RenraTec.GIS;
using RenraTec.Images;
using RenraTec.Models;

namespace BelroVan
{
    public class Generic_Map_Layer_Kml : IGeneric_Map_Layer
    {
        protected ICRDataContext dataContext;

        public Generic_Map_Layer_Kml(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public Generic_Map_LoadLayer_Result Display(string localPath, ICRMapView cRMapView)
        {
            Generic_Map_LoadLayer_Result result = new Generic_Map_LoadLayer_Result();
            if (dataContext != null)
            {

                CRKml crkml = new CRKml(localPath);
                CRGIS crg = dataContext.CRGIS;

                cRMapView.MyLocationEnabled = true;
                cRMapView.MapType = CRMapViewType.Hybrid;
                cRMapView.CompassButton = true;
                cRMapView.MyLocationButton = true;
                cRMapView.RotateGestures = false;
                CRLatLonBounds crllb = cRMapView.AddPolygonRecords(crkml.PolygonRecords, CRColor.Red, 1.0, CRColor.Transparent);
                result.Bounds.AddBounds(crllb);

            }
            return result;
        }
    }
}

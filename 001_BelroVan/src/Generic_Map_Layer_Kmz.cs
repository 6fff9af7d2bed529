/*
 * Loads a KMZ archive and adds its ground overlays to the map view, returning their combined
 * bounds. When the archive loads with overlays, the view is set to hybrid, with location shown and
 * rotation gestures off, before the overlays are added. A failed load writes every diagnostic line
 * and a summary to the global logger. The loading and no-overlay messages appear only when the
 * debug flag is set.
 */
using CyvaVan.ViewModels;
using RenraTec.GIS;
using RenraTec.Images;
using RenraTec.Models;

namespace BelroVan
{
    public class Generic_Map_Layer_Kmz : IGeneric_Map_Layer
    {
        protected ICRDataContext dataContext;

        public Generic_Map_Layer_Kmz(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public Generic_Map_LoadLayer_Result Display(string localPath, ICRMapView cRMapView)
        {
            Generic_Map_LoadLayer_Result result = new Generic_Map_LoadLayer_Result();
            if (dataContext != null)
            {
                if (Global.DebugGoogleMapsSAProblem)
                {
                    Global.Logger.LogError("CyvaVan-->Generic_Map_Layer_Kmz Display crkmz Loading " + localPath);
                }
                RenraTec.GIS.CRKmz crkmz = new RenraTec.GIS.CRKmz(localPath);

                // A loaded archive with no overlays returns empty bounds and leaves the view
                // settings unchanged.
                if (crkmz.Loaded)
                {
                    GeoSKBitmap geoSKBitmap = new GeoSKBitmap(crkmz);

                    if (crkmz.Overlays.Count > 0)
                    {
                        cRMapView.MyLocationEnabled = true;
                        cRMapView.MapType = CRMapViewType.Hybrid;
                        cRMapView.MyLocationButton = true;
                        cRMapView.RotateGestures = false;
                        CRMapView_AddOverlaysResult overlaysResult = cRMapView.AddOverlays(crkmz.Overlays);
                        result.Bounds.AddBounds(overlaysResult.Bounds);
                    }
                    else
                    {
                        if (Global.DebugGoogleMapsSAProblem)
                        {
                            Global.Logger.LogError("CyvaVan-->Generic_Map_Layer_Kmz Display crkmz Loaded but Overlays.Count == 0");
                        }
                    }
                }
                else
                {                   
                    // Failure messages are logged unconditionally, unlike the debug-only messages
                    // above.
                    foreach (var item in crkmz.LoadKMZDiagnostics)
                    {
                        Global.Logger.LogError(item);
                    }                        
                    Global.Logger.LogError("CyvaVan-->Generic_Map_Layer_Kmz Display crkmz.Loaded == false for localPath=" + localPath);
                }
               

            }
            return result;
        }
    }
}

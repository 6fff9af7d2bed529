/*
 * Routes map content to the layer class that can draw it and merges the results for centering.
 * AddFile picks a layer by the lower-cased file extension, builds a fresh layer around the data
 * context and returns that layer's Display result, whose bounds cover what was drawn. Points and
 * tagged points have their own entry points that follow the same pattern. Callers collect the
 * results and pass them to MoveToCenter, which centers the view on the union of all bounds. The
 * manager keeps no state between calls.
 */
using CyvaVan.ViewModels;
using RenraTec.GIS;
using RenraTec.Models;
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public class GenericMap_Manager
    {
        /// <summary>
        /// Extension matching ignores case, so a file ending in .KMZ goes to AddKmz. Only
        /// shapefiles receive the marker controller. An unrecognised extension returns null. A null
        /// FilePath makes GetExtension return null, so the ToLower call throws.
        /// </summary>
        public Generic_Map_LoadLayer_Result AddFile(ICRDataContext dataContext, GenericMap_File genericMapFile, ICRMapView crMapView, IGeneric_Map_MarkerController generic_Map_MarkerController)
        {
            string extension = System.IO.Path.GetExtension(genericMapFile.FilePath).ToLower();           
            if (extension == ".kmz")
            {
                return AddKmz(dataContext, genericMapFile, crMapView);
            }
            if (extension == ".kml")
            {
                return AddKml(dataContext, genericMapFile, crMapView);
            }
            if (extension == ".bpw")
            {
                return AddBpw(dataContext, genericMapFile, crMapView);
            }
            if (extension == ".shp")
            {
                return AddShp(dataContext, genericMapFile, crMapView, generic_Map_MarkerController);
            }
            if (extension == ".jgw")
            {
                return AddJgw(dataContext, genericMapFile, crMapView);
            }
            return null;
        }

        /// <summary>
        /// The results are discarded, so the view is not recentered. A caller that needs bounds
        /// must call AddFile for each file and keep the results.
        /// </summary>
        public void AddFileGroup(ICRDataContext dataContext, List<GenericMap_File> genericMapFile, ICRMapView crMapView, IGeneric_Map_MarkerController generic_Map_MarkerController)
        {
            foreach (var item in genericMapFile)
            {
                AddFile(dataContext, item, crMapView, generic_Map_MarkerController);
            }
        }

        public Generic_Map_LoadLayer_Result AddBpw(ICRDataContext dataContext, GenericMap_File genericMapFile, ICRMapView cRMapView)
        {
            Generic_Map_Layer_Bpw generic_Map_Layer_Bpw = new Generic_Map_Layer_Bpw(dataContext);
            return generic_Map_Layer_Bpw.Display(genericMapFile.FilePath, cRMapView);
        }

        public Generic_Map_LoadLayer_Result AddJgw(ICRDataContext dataContext, GenericMap_File genericMapFile, ICRMapView cRMapView)
        {
            Generic_Map_Layer_Jgw generic_Map_Layer_Jgw = new Generic_Map_Layer_Jgw(dataContext);
            return generic_Map_Layer_Jgw.Display(genericMapFile.FilePath, cRMapView);
        }

        public Generic_Map_LoadLayer_Result AddShp(ICRDataContext dataContext, GenericMap_File genericMapFile, ICRMapView cRMapView, IGeneric_Map_MarkerController generic_Map_MarkerController)
        {
            Generic_Map_Layer_Shp generic_Map_Layer_Shp = new Generic_Map_Layer_Shp(dataContext);
            return generic_Map_Layer_Shp.Display(genericMapFile, cRMapView, generic_Map_MarkerController);
        }

        public Generic_Map_LoadLayer_Result AddKml(ICRDataContext dataContext, GenericMap_File genericMapFile, ICRMapView cRMapView)
        {
            Generic_Map_Layer_Kml generic_Map_Layer_Kml = new Generic_Map_Layer_Kml(dataContext);
            return generic_Map_Layer_Kml.Display(genericMapFile.FilePath, cRMapView);
        }

        public Generic_Map_LoadLayer_Result AddKmz(ICRDataContext dataContext, GenericMap_File genericMapFile, ICRMapView cRMapView)
        {
            Generic_Map_Layer_Kmz generic_Map_Layer_Kmz = new Generic_Map_Layer_Kmz(dataContext);
            return generic_Map_Layer_Kmz.Display(genericMapFile.FilePath, cRMapView);
        }

        public Generic_Map_LoadLayer_Result AddCRGIS_Points(ICRDataContext dataContext, List<CRGIS_Point> points, ICRMapView cRMapView)
        {
            Generic_Map_Layer_CRGIS_Point generic_Map_Layer_CRGIS_Point = new Generic_Map_Layer_CRGIS_Point(dataContext);
            return generic_Map_Layer_CRGIS_Point.Display(points, cRMapView);
        }

        public Generic_Map_LoadLayer_Result AddTagged_Points(ICRDataContext dataContext, List<TaggedPointDB_MapDisplay> taggedPoints, IGeneric_Map_MarkerController generic_Map_MarkerController, ICRMapView cRMapView)
        {
            Generic_Map_Layer_TaggedPoint generic_Map_Layer_TaggedPoint = new Generic_Map_Layer_TaggedPoint(dataContext);
            return generic_Map_Layer_TaggedPoint.Display(taggedPoints, generic_Map_MarkerController, cRMapView);
        }

        /// <summary>
        /// Returns the center of the combined bounds and centers the view there at a fixed zoom
        /// level of 14. With an empty list the view is left alone and (0, 0) is returned. Every
        /// entry must be non-null, so the nulls that AddFile returns for unknown extensions have to
        /// be removed before calling.
        /// </summary>
        public CRLatLon MoveToCenter(ICRDataContext dataContext, List<Generic_Map_LoadLayer_Result> results, ICRMapView cRMapView)
        {
            CRLatLon returnVal = new CRLatLon(0, 0);
            if (results.Count > 0)
            {
                CRLatLonBounds totalBounds = new CRLatLonBounds();
                foreach (var item in results)
                {
                    totalBounds.AddBounds(item.Bounds);
                }
                returnVal = totalBounds.CenterPoint();
                // Logs the chosen center at error level only when the debug flag is set.
                if (Global.DebugGoogleMapsSAProblem)
                {
                    dataContext.Logger.Error(string.Format("GenericMap_Manager MoveToCenter lat={0} lon={1}", returnVal.Lat, returnVal.Lon));
                }
                cRMapView.CenterAtPoint(returnVal, 14);
            }
            return returnVal;
        }
    }
}

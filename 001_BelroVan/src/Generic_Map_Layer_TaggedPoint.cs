/*
 * Shows one tagged point as a marker and registers it with the marker controller. Only the first
 * list entry is used, so an empty list throws. A coordinate stored as 0 is replaced by the
 * device's current GPS reading. When such a replacement happens and the marker is newly
 * registered, the new position is recorded on its display entry, which is flagged as unsaved, and
 * the result's save-changes flag is set.
 */
using CyvaVan.ViewModels;
using RenraTec.GIS;
using RenraTec.Models;
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public class Generic_Map_Layer_TaggedPoint : IGeneric_Map_Layer
    {
        protected ICRDataContext dataContext;

        public Generic_Map_Layer_TaggedPoint(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public Generic_Map_LoadLayer_Result Display(List<TaggedPointDB_MapDisplay> taggedPoints, IGeneric_Map_MarkerController generic_Map_MarkerController, ICRMapView crMapView)
        {
            Generic_Map_LoadLayer_Result result = new Generic_Map_LoadLayer_Result();
            if (dataContext != null)
            {
                TaggedPointDB_MapDisplay taggedPointDB_MapDisplay = taggedPoints[0];
                TaggedPointDB taggedPoint = taggedPointDB_MapDisplay.TaggedPoint;

                // The context must be a CRDataContext, or the as-cast yields null and the next
                // line throws NullReferenceException. The GPS reading is taken even when the point
                // already has both coordinates.
                CRDataContext cRDataContext = dataContext as CRDataContext;
                GPSLocationDB gps = cRDataContext.GetGPSController().GetCurrentDeviceGPSLocation();
                // Each coordinate falls back on its own. A point at latitude 0 and longitude 12.5
                // is placed at the GPS latitude and 12.5, and the save flag is set because either
                // value is 0. A stored value of exactly 0 on the equator or prime meridian is
                // handled the same way.
                double lat = taggedPoint.latitude == 0 ? gps.latitude : taggedPoint.latitude;
                double lon = taggedPoint.longitude == 0 ? gps.longitude : taggedPoint.longitude;
                bool taggedPoint_Needs_CR_DB_Match_Save = taggedPoint.latitude == 0 || taggedPoint.longitude == 0 ? true : false;


                CRLatLon location = new CRLatLon(lat, lon);
                String description = taggedPoint.description;
                // Google-map pages also receive the tagged point itself. Other views get only the
                // location, the description and the Moveable flag.
                if (crMapView is XF_GoogleMapPage)
                {
                    AddMarkerResult addMarkerResult = ((XF_GoogleMapPage)crMapView).AddMarker(location, description, taggedPointDB_MapDisplay.Moveable, taggedPoint);
                    result.Bounds.AddBounds(addMarkerResult.bounds);

                    // When the controller already holds the marker, no unsaved change is recorded
                    // and the header flag stays false.
                    if (!generic_Map_MarkerController.Contains(addMarkerResult.marker))
                    {
                        if (taggedPoint_Needs_CR_DB_Match_Save)
                        {
                            taggedPointDB_MapDisplay.NewLatitude = lat;
                            taggedPointDB_MapDisplay.NewLongitude = lon;
                            taggedPointDB_MapDisplay.UnsavedChanges = true;
                            result.SaveChangesHeaderVisible = true;
                        }
                        generic_Map_MarkerController.AddMarker(addMarkerResult.marker, taggedPointDB_MapDisplay);
                    }
                }
                else
                {
                    AddMarkerResult addMarkerResult = crMapView.AddMarker(location, description, taggedPointDB_MapDisplay.Moveable);
                    result.Bounds.AddBounds(addMarkerResult.bounds);

                    if (!generic_Map_MarkerController.Contains(addMarkerResult.marker))
                    {
                        if (taggedPoint_Needs_CR_DB_Match_Save)
                        {
                            taggedPointDB_MapDisplay.NewLatitude = lat;
                            taggedPointDB_MapDisplay.NewLongitude = lon;
                            taggedPointDB_MapDisplay.UnsavedChanges = true;
                            result.SaveChangesHeaderVisible = true;
                        }
                        generic_Map_MarkerController.AddMarker(addMarkerResult.marker, taggedPointDB_MapDisplay);
                    }
                }
            }
            return result;
        }
    }
}

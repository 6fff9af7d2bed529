/*
 * Declares the platform abstractions that shared code calls. These cover GPS access, JPEG loading,
 * header and footer refresh, reorderable lists, push messaging, map drawing and markers, time
 * zones, overlay handles and prescription data. Three factory interfaces each return another
 * interface, so callers get platform objects without knowing their concrete types. The map view
 * draws overlays, polygons, points, pins and markers and clears them in separate groups. A
 * separate marker controller links each marker to either a tagged point or a file record.
 */
using System;
using System.Collections.Generic;
using RenraTec.Images;
using RenraTec.GIS;
using MiveNex.Models;

namespace BelroVan
{
    public interface ICRGPSLocationListener_Factory
    {
        CyvaVan.Helper.ICRGPS_LocationListener GetICRGPSLocationListener();
    }


    public interface ICRGPSController
    {
        GPSLocationDB GetCurrentDeviceGPSLocation();
        void RequestGPSLocationPermission();
    }

    public interface ICRGPSLocation_Factory
    {
        ICRGPSController GetICRGPSLocation();
    }


    public interface CRFooter_Messaging_Implementation
    {
        void Refresh();
    }



    public interface CRHeader_Messaging_Implementation
    {
        void Refresh();
    }



    /// <summary>
    /// ChangeOrdinal moves an item from oldIndex to newIndex. OrderChanged lets listeners hear
    /// about a change in ordering.
    /// </summary>
    public interface IOrderable
    {
        event EventHandler OrderChanged;
        void ChangeOrdinal(int oldIndex, int newIndex);
    }


    public interface ICRFireBase
    {
        string GetToken();
        /// <summary>
        /// The conversation and user IDs are passed as strings, next to the title, body and message
        /// type.
        /// </summary>
        void SendCRNotificationMessage(string title, string body, string messageType, string conversationid,
            string userid);

        void NavigateToScreen(OpenScreenRequest openScreenRequest);
    }


    public interface ICRMapView
    {
        bool CompassButton { get; set; }
        bool MyLocationEnabled { get; set; }
        bool MyLocationButton { get; set; }
        bool RotateGestures { get; set; }
        CRMapViewType MapType { get; set; }
        /// <summary>
        /// Overlays can be added one at a time or as a list. Each form has its own result type.
        /// </summary>
        CRMapView_AddOverlayResult AddOverlay(ICRGIS_Overlay overlay);
        CRMapView_AddOverlaysResult AddOverlays(List<ICRGIS_Overlay> overlays);
        CRLatLonBounds AddPolygonRecords(List<PolygonRecord> polygonRecords, CRColor strokeColor,
            double strokeWidth, CRColor fillColor);

        CRLatLonBounds AddPolygonRecord(PolygonRecord polygonRecord, CRColor strokeColor, double strokeWidth,
            CRColor fillColor);

        CRLatLon Interpolate(CRLatLon fromCoord, CRLatLon toCoord, double fraction);
        CRLatLonBounds AddPoints(List<CRGIS_Point> points);
        void AddSimplePin(CRLatLon latLon, string title);

        /// <summary>
        /// The zoom argument is an int, unlike the double coordinates in CRLatLon.
        /// </summary>
        void CenterAtPoint(CRLatLon latLon, int zoom);
        AddMarkerResult AddMarker(CRLatLon latLon, string title, bool draggable);
        /// <summary>
        /// Clear sits beside ClearOverlays and ClearMarkers, so a caller can remove one group and
        /// keep the other.
        /// </summary>
        void Clear();
        void ClearOverlays();
        void ClearMarkers();
    }


    /// <summary>
    /// The type is backed by ulong and its values start at 1. The default value, 0, therefore
    /// matches no named member.
    /// </summary>
    public enum CRMapViewType : ulong
    {
        Normal = 1,
        Satellite = 2,
        Terrain = 3,
        Hybrid = 4,
        None = 5,
    }

    /// <summary>
    /// Position is read-only. It changes only through the two SetPosition overloads, which take
    /// either a raw latitude and longitude or a CRLatLon.
    /// </summary>
    public interface ICRMapMarker
    {
        CRLatLon Position { get; }
        void SetPosition(double lat, double lon);
        void SetPosition(CRLatLon latlon);
    }

    public interface ICRTimeZone_Manager
    {
        string DeviceTimeZone();
    }

    /// <summary>
    /// The ground and screen wrappers have the same members but are separate types, so one cannot
    /// be passed where the other is expected.
    /// </summary>
    public interface GroundOverlay_Wrapper
    {
        void Remove();
        float ZIndex { get; set; }
    }

    public interface ScreenOverlay_Wrapper
    {
        void Remove();
        float ZIndex { get; set; }
    }


    /// <summary>
    /// Each AddMarker overload links a marker to its source. The source is either a tagged point,
    /// or a map file plus the number of a point record in it.
    /// </summary>
    public interface IGeneric_Map_MarkerController
    {
        void AddMarker(ICRMapMarker mapMarker, TaggedPointDB_MapDisplay taggedPointDB_MapDisplay);
        void AddMarker(ICRMapMarker mapMarker, GenericMap_File genericMapFile, int pointRecordNumber);

        bool Contains(ICRMapMarker mapMarker);
        void Clear();

        List<MarkerData> MarkerData_List();
    }


    public enum GenericMap_FileMode
    {
        Default,
        Editable,
        Editing,
    }

    public enum GenericMap_ViewerType
    {
        None,
        Type2D,
        Type3D,
    }


    /// <summary>
    /// ReportDataVersion can be set, and ToJson returns the data as a string.
    /// </summary>
    public interface IVariableRatePrescription_Data
    {
        string ReportDataVersion { get; set; }

        string ToJson();
    }


    public interface ICRJpg
    {
        void LoadJpgFile(string path, bool resize);
        int Width { get; }
        int Height { get; }
        string ResizePath { get; }
    }
    /// <summary>
    /// The resize flag is given to the factory here, and LoadJpgFile also takes its own resize
    /// flag.
    /// </summary>
    public interface ICRJpg_Factory
    {
        ICRJpg GetICRJpg(string path, bool resizeImage);
    }
}

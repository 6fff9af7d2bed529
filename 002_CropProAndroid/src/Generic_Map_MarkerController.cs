/*
 * Keeps a lookup from map markers to the data behind them, keyed by the string the Android Marker
 * returns from ToString. Each marker is stored either with a tagged point record or with a
 * GenericMap_File and point record number. Later lookups take the raw Marker, as a map event
 * handler would have it, and return that data or null.
 */
using System.Collections.Generic;
using RenraTec.GIS;
using BelroVan;
using Android.Gms.Maps.Model;

namespace CropPro_Android
{
    public class Generic_Map_MarkerController : IGeneric_Map_MarkerController
    {
        Dictionary<string, MarkerData> markerToTaggedPointDict = new Dictionary<string, MarkerData>();

        public Generic_Map_MarkerController(){
        }

        public void AddMarker(ICRMapMarker mapMarker, TaggedPointDB_MapDisplay taggedPointDB_MapDisplay)
        {
            // Only CRMapMarker instances are stored, and any other ICRMapMarker is silently
            // ignored.
            if (mapMarker is CRMapMarker)
            {
                var crMapMarker = (CRMapMarker)mapMarker;
                string key = crMapMarker.Marker.ToString();

                // The first entry for a marker wins, and adding the same marker again keeps the
                // existing data.
                if (!markerToTaggedPointDict.ContainsKey(key))
                {
                    markerToTaggedPointDict.Add(key,
                        new TaggedPointDB_MapDisplay_AndMarker(crMapMarker, taggedPointDB_MapDisplay));
                }
            }
        }

        public void AddMarker(ICRMapMarker mapMarker, GenericMap_File genericMapFile, int pointRecordNumber)
        {
            if (mapMarker is CRMapMarker)
            {
                var crMapMarker = (CRMapMarker)mapMarker;
                string key = crMapMarker.Marker.ToString();

                if (!markerToTaggedPointDict.ContainsKey(key))
                {
                    markerToTaggedPointDict.Add(key,
                        new MarkerData_Shp(crMapMarker, genericMapFile, pointRecordNumber));
                }
            }
        }

        public bool Contains(ICRMapMarker mapMarker)
        {
            if (mapMarker is CRMapMarker)
            {
                var crMapMarker = (CRMapMarker)mapMarker;
                string key = crMapMarker.Marker.ToString();
                return markerToTaggedPointDict.ContainsKey(key);
            }
            return false;
        }

        /// <summary>
        /// A lookup succeeds only while the marker's ToString returns the same text it gave when
        /// the marker was added.
        /// </summary>
        public bool Contains(Marker marker)
        {
            string key = marker.ToString();
            return markerToTaggedPointDict.ContainsKey(key);
        }

        public void Clear()
        {
            markerToTaggedPointDict.Clear();
        }

        public MarkerData GetMarkerData(Marker marker)
        {
            string key = marker.ToString();
            if (markerToTaggedPointDict.ContainsKey(key))
                return markerToTaggedPointDict[key];
            return null;
        }

        public List<MarkerData> MarkerData_List()
        {
            // Returns a new list, so changing it leaves the stored entries alone.
            List<MarkerData> list = new List<MarkerData>();
            foreach (MarkerData mData in markerToTaggedPointDict.Values)
            {
                list.Add(mData);
            }
            return list;
        }
    }



}

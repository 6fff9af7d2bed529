/*
 * Maps Xamarin.Forms.GoogleMaps pins to the marker data behind them, so a tapped pin can be traced
 * back to its tagged point or to a record in a map file. Markers are added through two AddMarker
 * overloads that store different MarkerData subclasses under the same pin key. Lookups match by
 * the pin's Tag rather than by the instance.
 */
using System.Collections.Generic;
using System.Linq;
using BelroVan;
using BelbenoMobileCore.ViewModels;
using Xamarin.Forms.GoogleMaps;

namespace CyvaVan.ViewModels
{
	public class XF_GoogleMapMarkerController : IGeneric_Map_MarkerController
	{
		Dictionary<Pin, MarkerData> markerToTaggedPointDict = new Dictionary<Pin, MarkerData>();

		/// <summary>
		/// Non-XF_MapMarker markers are ignored, and a pin that is already registered keeps its
		/// first data.
		/// </summary>
		public void AddMarker(ICRMapMarker mapMarker, TaggedPointDB_MapDisplay taggedPointDB_MapDisplay)
		{
			if (mapMarker is XF_MapMarker)
			{
				XF_MapMarker newMapMarker = mapMarker as XF_MapMarker;
				if (!markerToTaggedPointDict.ContainsKey(newMapMarker.pin))
				{
					markerToTaggedPointDict.Add(
						newMapMarker.pin, new TaggedPointDB_MapDisplay_AndMarker(newMapMarker, taggedPointDB_MapDisplay));
				}
			}
		}

		public void AddMarker(ICRMapMarker mapMarker, GenericMap_File genericMapFile, int pointRecordNumber)
		{
			if (mapMarker is XF_MapMarker)
			{
				XF_MapMarker newMapMarker = mapMarker as XF_MapMarker;
				if (!markerToTaggedPointDict.ContainsKey(newMapMarker.pin))
				{
					markerToTaggedPointDict.Add(
						newMapMarker.pin, new MarkerData_Shp(newMapMarker, genericMapFile, pointRecordNumber));
				}
			}
		}

		public bool Contains(ICRMapMarker marker)
		{
			// A direct cast, so a marker of any other ICRMapMarker type throws
			// InvalidCastException instead of returning false.
			var mapMarker = (XF_MapMarker)marker;
			return markerToTaggedPointDict.ContainsKey(mapMarker.pin);
		}

		/// <summary>
		/// Any pin with an equal Tag matches, even if it is a different Pin object from the stored
		/// key; null is returned when no key matches.
		/// </summary>
		public MarkerData GetMarkerData(Pin pin)
		{
			Pin kPin = markerToTaggedPointDict.Keys.Where(k => k.Tag == pin.Tag).FirstOrDefault();
			if (kPin != null)
				return markerToTaggedPointDict.Where(kvp => kvp.Key == kPin).FirstOrDefault().Value;
			else
				return null;
		}

		public void Clear ()
		{
			
		}

		/// <summary>
		/// Returns a new list, so changing it does not change the dictionary.
		/// </summary>
		public List<MarkerData> MarkerData_List ()
		{
			return new List<MarkerData> (markerToTaggedPointDict.Values);
		}

	}
}

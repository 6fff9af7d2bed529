/*
 * Drives a map screen. SetupFiles clears the map view and the marker controller, then hands each
 * visible file, plus either the plain GIS points or the tagged points, to a GenericMap_Manager.
 * The manager draws them and returns load results that centre the map and decide whether the
 * save-changes header shows. Dragging a marker records a pending position on its marker data and
 * raises the header event. SaveChangesAction writes pending positions to the tagged-point store or
 * back into shapefiles, and CancelChangesAction moves markers back to their stored spots.
 * dataContext and the marker controller must be set before these calls, and the map view must be
 * set before RefreshFiles.
 */
using System.Collections.Generic;
using System.Linq;
using BelroVan;
using RenraTec.GIS;
using RenraTec.Models;
using SkiaSharp;

namespace BelroVan
{
    public class GenericMap_ViewModel
    {
		//------------------------------
		// Events
		public delegate void SetSaveChangesHeaderVisibile(bool visible);
		/// <summary>
		/// Subscriber told whether the save-changes header should show: true after a drag that
		/// moves a marker, and false after save, after cancel, or when SetupFiles finds no first
		/// result that asks for the header.
		/// </summary>
		public SetSaveChangesHeaderVisibile onSetSaveChangesHeaderVisibile;
		//-------------------------------

		public IGeneric_Map_MarkerController generic_Map_MarkerController;
		GenericMap_Manager genericMap_Manager = new GenericMap_Manager();
		private ICRMapView crMapView;
		public ICRDataContext dataContext;
		public bool unSavedChanges;

		//-------------------------------
		// Args
		public CRLatLon centerpoint = new CRLatLon(0, 0);
		/// <summary>
		/// Layers to load; SetupFiles and RefreshFiles walk this list from the end, so with [A, B,
		/// C] all visible, C is added first and A last.
		/// </summary>
		public List<GenericMap_File> files = new List<GenericMap_File>();
		public List<CRGIS_Point> points = new List<CRGIS_Point>();
		public List<TaggedPointDB_MapDisplay> taggedPoints = new List<TaggedPointDB_MapDisplay>();
		//------------------------------

		public GenericMap_ViewModel(IGeneric_Map_MarkerController generic_Map_MarkerController)
        {
			this.generic_Map_MarkerController = generic_Map_MarkerController;
		}

		/// <summary>
		/// SetupFiles tolerates a null view and only skips clearing it, but RefreshFiles calls the
		/// view directly, so it needs this set first.
		/// </summary>
		public void SetCRMapView(ICRMapView crMapView)
        {
			this.crMapView = crMapView;
        }

		protected void RaiseSetSaveChangesHeaderVisibile(bool visible)
        {
			onSetSaveChangesHeaderVisibile?.Invoke(visible);
		}

		public void SetupFiles()
        {
			if(crMapView != null)
            {
				crMapView.Clear();
			}
			generic_Map_MarkerController.Clear();

			List<Generic_Map_LoadLayer_Result> loadLayer_Results = new List<Generic_Map_LoadLayer_Result>();
			List<string> fileNames = new List<string>();

			// Walk backwards and skip hidden files; a null result from AddFile is not kept, so it
			// cannot set the header flag or take part in centring.
			for (int i = files.Count - 1; i >= 0; i--)
			{
				GenericMap_File file = files[i];
				if (file.Visible)
				{
					fileNames.Add(file.FileName);
					Generic_Map_LoadLayer_Result loadLayer_Result = genericMap_Manager.AddFile(dataContext, file, crMapView, generic_Map_MarkerController);
					if(loadLayer_Result != null)
                    {
						loadLayer_Results.Add(loadLayer_Result);
					}
				}
			}

			// Plain points take precedence: tagged points are added only when points is empty, so
			// with both lists non-empty the tagged points are not drawn.
			if (points.Count > 0)
			{
				loadLayer_Results.Add(genericMap_Manager.AddCRGIS_Points(dataContext, points, crMapView));
			}
			else if (taggedPoints.Count > 0)
			{
				loadLayer_Results.Add(genericMap_Manager.AddTagged_Points(dataContext, taggedPoints, generic_Map_MarkerController, crMapView));
			}

			// Debug-only log of the visible file names in load order; it needs dataContext to be
			// set.
			if (Global.DebugGoogleMapsSAProblem)
            {
				string strFileNames = string.Join(",", fileNames);
				dataContext.Logger.Error("GenericMap_ViewModel SetupFiles " + strFileNames);
			}

			bool saveChangesHeaderVisibility = false;
			
			centerpoint = genericMap_Manager.MoveToCenter(dataContext, loadLayer_Results, crMapView);

			// Only the first result decides the header. That is the last visible file in files
			// that loaded, or the points result when no file loaded; with no results the header
			// stays hidden.
			if (loadLayer_Results.Count > 0 && loadLayer_Results[0].SaveChangesHeaderVisible)
            {
				saveChangesHeaderVisibility = true;
            }
			RaiseSetSaveChangesHeaderVisibile(saveChangesHeaderVisibility);
		}

		public void RefreshFiles()
		{
			// Only overlays are cleared here, not the whole view and marker controller as in
			// SetupFiles. Points are not re-added and load results are ignored, so centerpoint and
			// the header stay as they were.
			crMapView.ClearOverlays();

			for (int i = files.Count - 1; i >= 0; i--)
			{
				GenericMap_File file = files[i];
				if (file.Visible)
				{
					genericMap_Manager.AddFile(dataContext, file, crMapView, generic_Map_MarkerController);
				}
			}
		}

		public void SaveChangesAction()
        {
			// Each shapefile path is loaded once and reused for every pending marker in it; all
			// loaded files are written back after the loop.
			Dictionary<string, ShapeFile> dicShapeFiles = new Dictionary<string, ShapeFile>();

			
			foreach (MarkerData markerData in generic_Map_MarkerController.MarkerData_List())
            {
				if(markerData is TaggedPointDB_MapDisplay_AndMarker)
                {
					TaggedPointDB_MapDisplay_AndMarker taggedPointDB_MapDisplay_AndMarker = (TaggedPointDB_MapDisplay_AndMarker)markerData;
					TaggedPointDB_MapDisplay taggedPointDB_MapDisplay = taggedPointDB_MapDisplay_AndMarker.TaggedPointDB_MapDisplay;
					if(taggedPointDB_MapDisplay.UnsavedChanges)
                    {
						TaggedPointDB taggedPointDB = taggedPointDB_MapDisplay.TaggedPoint;
						// Compared at six decimals, so e.g. stored 51.1234564 and new 51.1234561
						// both give 51.123456; nothing is saved, but the flag is still cleared
						// below.
						if (taggedPointDB.latitude.ToString("0.000000") != taggedPointDB_MapDisplay.NewLatitude.ToString("0.000000")  || taggedPointDB.longitude.ToString("0.000000") != taggedPointDB_MapDisplay.NewLongitude.ToString("0.000000"))
						{
							taggedPointDB.latitude = taggedPointDB_MapDisplay.NewLatitude;
							taggedPointDB.longitude = taggedPointDB_MapDisplay.NewLongitude;
							TaggedPointDB_Manager.Save(taggedPointDB);
						}
						taggedPointDB_MapDisplay.UnsavedChanges = false;
					}
				}
				else if (markerData is MarkerData_Shp)
				{
					MarkerData_Shp markerDataShp = (MarkerData_Shp)markerData;
					if (markerDataShp.UnsavedChanges)
                    {
						ShapeFile shapeFile = null;
						if (dicShapeFiles.ContainsKey(markerDataShp.GenericMapFile.FilePath))
						{
							shapeFile = dicShapeFiles[markerDataShp.GenericMapFile.FilePath];
						}
						else
						{
							CRGIS crgis = dataContext.CRGIS;
							FilePathDevice filePathDevice = new FilePathDevice(markerDataShp.GenericMapFile.FilePath);
							FilePathApp filePathApp = dataContext.IO.Path.GetFilePathApp(filePathDevice);
							// Optional companion files: each is passed only when it exists beside
							// the shapefile; otherwise an empty path goes to LoadShapeFile.
							FilePathApp shpProjFilePath = dataContext.IO.Path.ReplaceExtension(filePathApp, ".gkt_vaf");
							FilePathApp shpProjFilePathTemp = new FilePathApp("");
							if (dataContext.IO.File.Exists(shpProjFilePath))
							{
								shpProjFilePathTemp = shpProjFilePath;
							}

							FilePathApp dbfProjFilePath = dataContext.IO.Path.ReplaceExtension(filePathApp, ".dbf");
							FilePathApp dbfProjFilePathTemp = new FilePathApp("");
							if (dataContext.IO.File.Exists(dbfProjFilePath))
							{
								dbfProjFilePathTemp = dbfProjFilePath;
							}
							shapeFile = crgis.LoadShapeFile(filePathApp, dbfProjFilePathTemp, shpProjFilePathTemp); 
							dicShapeFiles.Add(markerDataShp.GenericMapFile.FilePath, shapeFile);
						}

						// Only an in-range point record is moved, with X as longitude and Y as
						// latitude. An out-of-range or non-point record is left untouched, yet the
						// flag is still cleared and the file is still rewritten.
						if (shapeFile.Records.Count > markerDataShp.PointRecordNumber)
						{
							ShapeFileRecord shapeFileRecord = shapeFile.Records[markerDataShp.PointRecordNumber];
							if (shapeFileRecord.ShapeType == ShapeType.Point)
							{
								PointRecord pointRecord = shapeFileRecord as PointRecord;
								markerDataShp.Longitude = markerDataShp.NewLongitude;
								markerDataShp.Latitude = markerDataShp.NewLatitude;
								pointRecord.X = markerDataShp.Longitude;
								pointRecord.Y = markerDataShp.Latitude;
							}
						}
						markerDataShp.UnsavedChanges = false;
					}
				}
				
			}
			// Every shapefile loaded above is saved to the path it came from, one write per file
			// however many of its markers moved.
			foreach (KeyValuePair<string, ShapeFile> keyValuePair in dicShapeFiles)
			{
				keyValuePair.Value.SaveToFile(dataContext, new FilePathApp(keyValuePair.Key));
			}

			RaiseSetSaveChangesHeaderVisibile(false);
		}

		public void ViewLayersAction()
		{
		}
		public void CancelChangesAction()
		{
			// Puts pending markers back at their stored coordinates and clears their flags;
			// centerpoint ends at the last marker reverted, in list order.
			foreach (MarkerData markerData in generic_Map_MarkerController.MarkerData_List())
			{
				if (markerData is TaggedPointDB_MapDisplay_AndMarker)
				{
					TaggedPointDB_MapDisplay_AndMarker taggedPointDB_MapDisplay_AndMarker = (TaggedPointDB_MapDisplay_AndMarker)markerData;
					TaggedPointDB_MapDisplay taggedPointDB_MapDisplay = taggedPointDB_MapDisplay_AndMarker.TaggedPointDB_MapDisplay;
					TaggedPointDB taggedPointDB = taggedPointDB_MapDisplay.TaggedPoint;
					ICRMapMarker crMapMarker = taggedPointDB_MapDisplay_AndMarker.CRMapMarker;
					if(taggedPointDB_MapDisplay.UnsavedChanges)
                    {
						CRLatLon latLon = new CRLatLon(taggedPointDB.latitude, taggedPointDB.longitude);
						crMapMarker.SetPosition(latLon);
						taggedPointDB_MapDisplay.UnsavedChanges = false;
						centerpoint = latLon;
					}
				}
				else if (markerData is MarkerData_Shp)
				{
					MarkerData_Shp markerData_Shp = (MarkerData_Shp)markerData;
					ICRMapMarker crMapMarker = markerData_Shp.CRMapMarker;
					if (markerData_Shp.UnsavedChanges)
                    {
						CRLatLon latLon = new CRLatLon(markerData_Shp.Latitude, markerData_Shp.Longitude);
						crMapMarker.SetPosition(latLon);
						// The pending position is reset to the stored one, so the marker data
						// matches the marker just moved back.
						markerData_Shp.NewLatitude = markerData_Shp.Latitude;
						markerData_Shp.NewLongitude = markerData_Shp.Longitude;
						markerData_Shp.UnsavedChanges = false;
						centerpoint = latLon;
					}
				}
				
			}
			RaiseSetSaveChangesHeaderVisibile(false);
			
        }


		public void DraggingMarkerEndedAction(MarkerData markerData, ICRMapMarker marker)
        {
			if (markerData is TaggedPointDB_MapDisplay_AndMarker)
			{
				TaggedPointDB_MapDisplay_AndMarker taggedPointDB_MapDisplay_AndMarker = (TaggedPointDB_MapDisplay_AndMarker)markerData;
				TaggedPointDB_MapDisplay taggedPointDB_MapDisplay = taggedPointDB_MapDisplay_AndMarker.TaggedPointDB_MapDisplay;
				TaggedPointDB taggedPointDB = taggedPointDB_MapDisplay.TaggedPoint;
				// Compared against the stored position, not an earlier pending one, at six
				// decimals in invariant culture. A drag back to the stored spot leaves any earlier
				// UnsavedChanges flag and New values as they were.
				if (taggedPointDB.latitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) != marker.Position.Lat.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) || taggedPointDB.longitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) != marker.Position.Lon.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture))
				{
					taggedPointDB_MapDisplay.NewLatitude = marker.Position.Lat;
					taggedPointDB_MapDisplay.NewLongitude = marker.Position.Lon;
					taggedPointDB_MapDisplay.UnsavedChanges = true;
					centerpoint = new CRLatLon(marker.Position.Lat, marker.Position.Lon);
					RaiseSetSaveChangesHeaderVisibile(true);
				}
			}
			else if (markerData is MarkerData_Shp)
			{
				MarkerData_Shp markerData_Shp = (MarkerData_Shp)markerData;

				// Same rule for shapefile markers, using the Latitude and Longitude held on the
				// marker data.
				if (markerData_Shp.Latitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) != marker.Position.Lat.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) || markerData_Shp.Longitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) != marker.Position.Lon.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture)) 
				{
					markerData_Shp.NewLatitude = marker.Position.Lat;
					markerData_Shp.NewLongitude = marker.Position.Lon;
					markerData_Shp.UnsavedChanges = true;
					centerpoint = new CRLatLon(marker.Position.Lat, marker.Position.Lon);
					RaiseSetSaveChangesHeaderVisibile(true);
				}

			}
		}
	}

}

/*
 * Lets a user place labelled sample points on a satellite Google map of one field and saves them
 * as a point shapefile that is reported to file sync. The constructor only builds the map.
 * LoadFieldMap zooms to the field border, draws ground overlays from the KMZ files it was given,
 * and reloads any saved ManualSamples.shp points as draggable pins. Map taps and the add-point
 * command (current GPS fix) prompt for a label, then append to AddedPointsList, the state all of
 * these methods share. SaveAndExit writes that whole list, reloaded points included, to a new
 * shapefile and drawing-settings file, hands them to the sync client and closes the modal page.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using System.Reflection;
using BelroVan;
using RenraTec.GIS;
using RenraTec.GIS.WKT;
using BelbenoMobileCore.ViewModels;
using Xamarin.Forms.GoogleMaps;
using System.IO;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using static Xamarin.Essentials.Permissions;
using static Xamarin.Essentials.Permissions.LocationWhenInUse;
using Xamarin.Essentials;

namespace JalmeDor.ViewModels
{
	public class ManualSamplePointMapPage_ViewModel : ViewModel_Base
	{
		// The signed-in user's data context, which the sample map reads and writes its files through.
		ICRDataContext CropRecordsApp => navigationState.DataContext;

		/// <summary>
		/// The KMZ entries are copied into this view model's own list, so later changes to the
		/// caller's list don't change what AddGroundOverlays draws. Nothing is loaded until
		/// LoadFieldMap runs.
		/// </summary>
		public ManualSamplePointMapPage_ViewModel(NavigationState navigationState, FieldDB fieldDB, List<GenericMap_FileSyncFile> filesToDisplay) : base(navigationState)
		{
			_fieldDB = fieldDB;
			kmzFilesToDisplay.AddRange(filesToDisplay);
			SampleMap = new Map
			{
				MapType = MapType.Satellite,
				MyLocationEnabled = true
			};
			SampleMap.UiSettings.ZoomControlsEnabled = true;
			SampleMap.UiSettings.ZoomGesturesEnabled = true;
			SampleMap.UiSettings.MyLocationButtonEnabled = true;
		}

		private Map sampleMap;
		public Map SampleMap
		{
			get { return sampleMap; }
			set { sampleMap = value; OnPropertyChanged("SampleMap"); }
		}

		FieldDB _fieldDB;

		#region Screen Title

		public string ScreenTitle
		{
			get
			{
				return BelroVan.ResX.AppResources.Add_Sample_Points;
			}
		}

		#endregion
		/// <summary>
		/// Next default label offered in the prompts. It rises by one for each accepted point,
		/// giving 1, 2, 3… unless the user types a label. Reloaded points don't advance it.
		/// </summary>
		int nextLabel = 1;
		private const int maximumLabelLength = 5;

		List<GenericMap_FileSyncFile> kmzFilesToDisplay = new List<GenericMap_FileSyncFile>();

		/// <summary>
		/// Every point written on save, in order: first the points reloaded from the existing file,
		/// then the new ones.
		/// </summary>
		List<NewPoint> AddedPointsList = new List<NewPoint>();

		#region display field

	
		public void LoadFieldMap()
		{
			List<CRWKT_BoundingBox> boxes = new List<CRWKT_BoundingBox>();

			List<FieldRegionDB> bordersList = FieldRegionDB_Manager.GetFieldRegions(_fieldDB, navigationState.userDatabase);
			if (bordersList != null)
			{
                // Only the first region typed "Field Border" adds a box. With no border, boxes
                // stays empty and GetEffectiveBoundingBox alone decides the span.
                FieldRegionDB borderRegion = bordersList.FirstOrDefault(t => t.fieldRegionType == "Field Border");
                if (borderRegion != null)
				{
					var gmpb = GoogleMaps_Manager.GoogleMapsPolygons(borderRegion);
					boxes.Add(gmpb.BoundingBox);
				}
			}

			var box = Helper.MapHelper.GetEffectiveBoundingBox(boxes);

			var region = MapSpan.FromBounds(new Bounds( new Position(box.MinLatitude, box.MinLongitude), new Position(box.MaxLatitude, box.MaxLongitude)));
			// The view jumps to the field without animation, before overlays and pins are added.
			SampleMap.MoveToRegion(region, false);


			AddGroundOverlays();

			LoadExistingManualPoints();

		}




		private const string ManualSampleFileName = "ManualSamples.shp";
		private void LoadExistingManualPoints()
		{
			var fileSyncFileRepository = CropRecordsApp.GetFileSyncFileRepository();
			var fileSyncFolderConstantRepository = CropRecordsApp.GetFileSyncFolderConstantRepository();
			IFileSyncFile fileSyncFile = null;
            // Takes the first synced file of this farm and field named ManualSamples.shp. If there
            // is none, the map starts with no saved points.
            fileSyncFile = fileSyncFileRepository.GetFileSyncFilesForField(new Guid(Global.navigationState.theFarm.farmID), new Guid(_fieldDB.fieldID), true, "").Where(x => x.FileName == ManualSampleFileName).FirstOrDefault();

			if (fileSyncFile != null)
			{
				var fileDef = new GenericMap_File(fileSyncFile.FilePath.ToString());
				DisplayCurrentShapePoints(fileDef);
			}

		}



		/// <summary>
		/// Display current shapefile point data on the map
		/// </summary>
		/// <param name="genericMapFile"></param>
		void DisplayCurrentShapePoints(GenericMap_File genericMapFile)
		{
			// The stored path is relative to Global.dataDirectory. If the .shp isn't on the
			// device, no points are shown and nothing is reported.
			if (File.Exists(CRPath.ToDeviceSpecificPath(Path.Combine(Global.dataDirectory, genericMapFile.FilePath).ToString())) == false)
			{

				return;
			}

			var localPath = new FilePathDevice(genericMapFile.FilePath);

			var result = new Generic_Map_LoadLayer_Result();
			if(CropRecordsApp != null)
			{
				var gis = CropRecordsApp.CRGIS;

                var shpPathApp = CropRecordsApp.IO.Path.GetFilePathApp(localPath);
                var gkt_vafAppPath = CropRecordsApp.IO.Path.ReplaceExtension(shpPathApp, ".gkt_vaf");
                var gktPath = new FilePathApp("");
                // A companion file that is missing is marked by an empty FilePathApp, which the
                // length test below checks. Points are drawn only when both the .gkt_vaf and the
                // .dbf exist beside the .shp.
                if (CropRecordsApp.IO.File.Exists(gkt_vafAppPath))
                {
                    gktPath = gkt_vafAppPath;
                }
                var dbfAppPath = CropRecordsApp.IO.Path.ReplaceExtension(shpPathApp, ".dbf");
                var dbfPath = new FilePathApp("");
                if(CropRecordsApp.IO.File.Exists(dbfAppPath))
                {
                    dbfPath = dbfAppPath;
                }
			
				if (dbfPath.ToString().Length > 0 && gktPath.ToString().Length > 0)
				{
					var shapeFile = gis.LoadShapeFile(shpPathApp, dbfPath, gktPath);

					var gktSettings = shapeFile.CR_GKT_VAF;

                   
					var fixedSize = gktSettings.DrawingAttributes.DrawWithWorldSize == false;
					var pointSize = gktSettings.DrawingAttributes.PointFixedSize;
					var lineColor = gktSettings.DrawingAttributes.DrawingLineColor;
					var fillColor = gktSettings.DrawingAttributes.DrawingFillColor;

					

					// With no label field in the drawing settings, AUTO_ID is used. That is the
					// column CreateSoilTestPointsShp writes, so files saved here are labelled with
					// their own labels.
					var labelField = gktSettings.DrawingAttributes.LabelField;
					if (labelField == "")
						labelField = "AUTO_ID";

					int labelIndex = -1;

                    if(shapeFile.CR_DBF != null)
                    {
                        // The column name is matched case-insensitively. With no DBF or no
                        // matching column, labelIndex stays -1 and every pin gets an empty label.
                        var labelColumn = shapeFile.CR_DBF.Columns.FirstOrDefault(c => c.FieldName.Equals(labelField, StringComparison.OrdinalIgnoreCase));
                        if (labelColumn != null)
                        {
                            labelIndex = labelColumn.ColumnNumber;
                        }
                    }


					var fillPointRecords = new List<PointRecord>();
					int recordNumber = 0;
					foreach (var shpRecord in shapeFile.Records)
					{
						var shapeType = shpRecord.ShapeType;

						// Only point records are kept; records of any other shape type are passed
						// over.
						if (shpRecord.ShapeType == ShapeType.Point)
						{
							PointRecord pointRecord = shpRecord as PointRecord;
							fillPointRecords.Add(pointRecord);
						}

						recordNumber = recordNumber + 1;
					}

					if (fillPointRecords.Count > 0)
					{
						int ptCnt = 0;
						foreach (PointRecord pointRecord in fillPointRecords)
						{
						
							string pointLabel = "";
							if (labelIndex >= 0)
							{
								// ptCnt counts point records and reads the DBF row with the same
								// index. For example, the third point takes row 2.
								pointLabel = shapeFile.CR_DBF.Rows[ptCnt].Cells[labelIndex].ToString();
							}

							// Y is stored as lat and X as lng, the reverse of AddRow's mapping, so
							// a reloaded point is written back at the same place. Reloaded pins
							// are draggable, while new ones are not.
							AddedPointsList.Add(new NewPoint {lat = pointRecord.Y, lng = pointRecord.X, label = pointLabel });
							AddMarker(new CRLatLon(pointRecord.Y, pointRecord.X), pointLabel, true);


							ptCnt++;
						}

					}

				}

			}


		}


		private CRLatLon Interpolate(CRLatLon fromCoord, CRLatLon toCoord, double fraction)
		{
			// Linear blend of each coordinate. For example, fraction 0.5 from (10, 20) to (12, 24)
			// gives (11, 22).
			return new CRLatLon(fromCoord.Lat + (toCoord.Lat - fromCoord.Lat) * fraction, fromCoord.Lon + (toCoord.Lon - fromCoord.Lon) * fraction);
		}
		/// <summary>
		/// Add a List of Overlays to the Google Maps display
		/// </summary>
		/// <param name="overlayList"></param>
		void AddOverlays(List<ICRGIS_Overlay> overlayList)
		{
			foreach (ICRGIS_Overlay item in overlayList)
			{
		
				// Only CRGIS_GroundOverlay items are drawn; other overlay kinds are ignored.
				if (item is RenraTec.GIS.CRGIS_GroundOverlay)
				{
					var gOverlay = (CRGIS_GroundOverlay)item;
					Xamarin.Forms.GoogleMaps.Position southWest = new Xamarin.Forms.GoogleMaps.Position(gOverlay.Latitude_South, gOverlay.Longitude_West);
					Xamarin.Forms.GoogleMaps.Position northEast = new Xamarin.Forms.GoogleMaps.Position(gOverlay.Latitude_North, gOverlay.Longitude_East);
					Bounds bounds = new Bounds(southWest, northEast);

					var center = Interpolate( new CRLatLon(southWest.Latitude, southWest.Longitude), new CRLatLon(northEast.Latitude, northEast.Longitude), .5);

					// The overlay's image bytes become the icon, which is stretched over the
					// south-west to north-east bounds.
					Xamarin.Forms.GoogleMaps.BitmapDescriptor icon = Xamarin.Forms.GoogleMaps.BitmapDescriptorFactory.FromStream( new MemoryStream(gOverlay.Overlay));

					var groundOverlay = new Xamarin.Forms.GoogleMaps.GroundOverlay
					{
						Icon = icon,
						Bounds = bounds
					};

					SampleMap.GroundOverlays.Add(groundOverlay);
				}
			}
		}


		/// <summary>
		/// Add any active GroundOverlays to the Google Map display
		/// </summary>
		void AddGroundOverlays()
		{
			GenericMap_Manager fileSystemGenericMapManager = new GenericMap_Manager();
			foreach (GenericMap_FileSyncFile txtFile in kmzFilesToDisplay)
			{
				var kmzFile = new GenericMap_File(txtFile.FileSyncFile.FilePath.ToString());
				// KMZ paths are also relative to Global.dataDirectory. A file that fails to load
				// is skipped without any message.
				CRKmz kmzOverlay = new CRKmz(CRPath.ToDeviceSpecificPath(Path.Combine(Global.dataDirectory, kmzFile.FilePath)));

				if (kmzOverlay.Loaded)
				{

					var bitmap = new GeoSKBitmap(kmzOverlay);

					if (kmzOverlay.Overlays.Count > 0)
					{
						AddOverlays(kmzOverlay.Overlays);
					}
					else
					{
						// A KMZ that loads but has no overlays is only logged when the debug flag
						// is on.
						if (Global.DebugGoogleMapsSAProblem == true)
						{
							Global.Logger.LogError("CyvaVan-->Generic_Map_Layer_Kmz Display crkmz Loaded but Overlays.Count == 0");
						}
					}
				}


			}
		}
		/// <summary>
		/// Runs as async void from the map's click event. Cancelling the prompt returns null, which
		/// the empty check below turns into the numeric default, so a tap always adds a point. For
		/// example, with nextLabel 3, a cancel gives label "3" and nextLabel becomes 4.
		/// </summary>
		public async void HandleMapClick(object sender, MapClickedEventArgs args)
		{

			string label = await navigationState.navigationCoordinator.AppNavigation.NavigationStack[0].DisplayPromptAsync("Label for this point", "Maximum 5 characters", "OK", "No Label", nextLabel.ToString(), 5, null, "");
			if (string.IsNullOrEmpty(label))
			{
				label = nextLabel.ToString();
			}
			nextLabel = nextLabel + 1;
			AddedPointsList.Add(new NewPoint { lat = args.Point.Latitude, lng = args.Point.Longitude, label = label });

			var newPointLocation = new CRLatLon(args.Point.Latitude, args.Point.Longitude);

			AddMarker(newPointLocation, label, false);
		}

		#endregion

		#region Bind Commands

		public ICommand SaveAndCloseCommand
		{
			get
			{
				// A new Command is built on each read. It saves without asking first.
				return new Command(() => { SaveAndExit(false); });
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				// Closes the page without saving, so points added since opening are dropped.
				return new Command(() => { navigationState.navigationCoordinator.PopModal(); });
			}
		}
		public ICommand AddPointCommand
		{
			get
			{
				return new Command(async () =>
				{
					// Only checks the location permission and never requests it. Any status other
					// than Granted shows the message below.
					PermissionStatus locationPermissionStatus = await CheckStatusAsync<LocationWhenInUse>();
					if(locationPermissionStatus == PermissionStatus.Granted)
					{
                        var loc = await Geolocation.GetLocationAsync();

                        string label = await navigationState.navigationCoordinator.AppNavigation.NavigationStack[0].DisplayPromptAsync("Label for this point", "Maximum 5 characters", "OK", "Cancel", nextLabel.ToString(), 5, null, "");
                        // Cancel returns null and drops the point without using up a number. An
                        // empty entry takes the numeric default, as in HandleMapClick.
                        if (label != null)
                        {
                            if (label.Length == 0)
                            {
                                label = nextLabel.ToString();
                            }
                            nextLabel = nextLabel + 1;
                            AddedPointsList.Add(new NewPoint { lat = loc.Latitude, lng = loc.Longitude, label = label });

                            var newPointLocation = new CRLatLon(loc.Latitude, loc.Longitude);

                            AddMarker(newPointLocation, label, false);
                        }
                        
                    }
					else
					{
						await navigationState.navigationCoordinator.DisplayMessage("GPS Unavailable", "You do not have permission to access locations on this device. Please adjust your location settings in order to place points.", "Cancel");
					}

				});
			}
		}

		#endregion

		/// <summary>
		/// called on clicking Save, and also on exiting the page without saving
		/// </summary>
		/// <param name="promptForSave"></param>
		public async void SaveAndExit(bool promptForSave)
		{
			// Saving is the default; only the callback handed to DisplayMessage can turn it off.
			bool shouldSave = true;
			if (promptForSave == true)
			{
				await navigationState.navigationCoordinator.DisplayMessage("Save Data?", "Do you wish to save added points?", "Don't Save", "Save", () =>
				{
					shouldSave = false;
				});
			}


			if (shouldSave == true)
			{
				// An empty list writes nothing, so any existing sample file is left as it was.
				if (AddedPointsList.Count > 0)
				{
					// SaveShapeFile returns void and is not awaited. It runs synchronously up to
					// its sync call, then the page closes while that call may still be pending.
					SaveShapeFile(AddedPointsList);
				}

			}

			await navigationState.navigationCoordinator.PopModal();

		}

		/// <summary>
		/// Export the data to a ShapeFile, GKT_VAF, and .shx file
		/// </summary>
		/// <param name="ManualPointsList"></param>
		private async void SaveShapeFile(List<NewPoint> ManualPointsList)
		{
            // The whole list is written to a fresh shapefile, replacing any earlier one rather
            // than appending to it.
            var shapeFile = CreateSoilTestPointsShp(ManualPointsList);

			var fileSyncFileRepository = CropRecordsApp.GetFileSyncFileRepository();
			var fileSyncFolderConstantRepository = CropRecordsApp.GetFileSyncFolderConstantRepository();
			var filesInField = fileSyncFileRepository.GetFileSyncFilesForField(new Guid(Global.navigationState.theFarm.farmID), new Guid(_fieldDB.fieldID), true, "");

			var fieldFileSyncTopicRepository = CropRecordsApp.GetFileSyncTopicRepository();

			

			IFarm farm = new Farm((CRDataContext)CropRecordsApp, Global.navigationState.theFarm);
			IField field = new Field((CRDataContext)CropRecordsApp, _fieldDB);
			var fsTopicList2 = fieldFileSyncTopicRepository.FileSyncTopics(farm, field).GetAwaiter().GetResult();
			// The first topic of type "GK-Field" gives the folder. The file goes in its MobileApp
			// subfolder under the fixed sample file name.
			var fsTopic = fsTopicList2.FirstOrDefault(t => t.TopicType == "GK-Field");
			



			var basePath = fsTopic.FolderPath;
			var fullPathApp = CropRecordsApp.IO.Path.Combine(basePath, new FilePathApp(@"MobileApp\" + ManualSampleFileName));
			var shpPath = fullPathApp;
			// The .dbf, .shx and settings paths come from swapping the extension on the .shp path.
			var dbfPath = shpPath.Replace(".shp", ".dbf");
			var shxPath = shpPath.Replace(".shp", ".shx");
			var gktPath = shpPath.Replace(".shp", ".GKT_VAF");


			shapeFile.SaveToFile(CropRecordsApp, shpPath);

			var gkt_Settings = CR_GKT_VAF.GetStandardSoilSamplesGKTVAF();
			// The standard soil sample drawing settings are serialised to XML and written beside
			// the shapefile.
			CropRecordsApp.IO.File.WriteAllText(gktPath, gkt_Settings.ToXML());
		

			List<FilePathApp> archiveFiles = new List<FilePathApp>();

			// Only files that exist after writing are reported, so any companion that wasn't
			// produced is left out of the sync.
			if (CropRecordsApp.IO.File.Exists(shpPath))
				archiveFiles.Add(shpPath);

			if (CropRecordsApp.IO.File.Exists(dbfPath))
				archiveFiles.Add(dbfPath);

			if (CropRecordsApp.IO.File.Exists(shxPath))
				archiveFiles.Add(shxPath);
            if (CropRecordsApp.IO.File.Exists(gktPath))
                archiveFiles.Add(gktPath);


            // Blocks on GetFileSyncClient before navigationState.FileSyncClient is used to report
            // the files.
            navigationState.GetFileSyncClient(false).GetAwaiter().GetResult();
            await navigationState.FileSyncClient.FilesAddedOrModified(fsTopic, archiveFiles);



		}




		/// <summary>
		/// Longitude goes to X and latitude to Y. Each point gets one shape record and one DBF row
		/// holding a single character cell, so record i and row i stay paired.
		/// </summary>
		private void AddRow(ShapeFile shp, CR_DBF dbf, double lat, double lon, string text)
		{
			PointRecord pointRecord = new PointRecord();
			pointRecord.X = lon;
			pointRecord.Y = lat;
			shp.Records.Add(pointRecord);

			CR_DBF_Row dbfRow = new CR_DBF_Row();
			CR_DBF_Character_Cell numCell = new CR_DBF_Character_Cell();
			numCell.Value = text;
			dbfRow.Cells.Add(numCell);
			dbf.Rows.Add(dbfRow);
		}


		/// <summary>
		/// Convert the soil test point information stored in the app database into a ShapeFile that we can save to the server
		/// </summary>
		/// <param name="soilTestPoints"></param>
		/// <returns></returns>
		public ShapeFile CreateSoilTestPointsShp(List<NewPoint> soilTestPoints)
		{
			//Create a ShapeFile object to Hold the Data
			ShapeFile shapeFile = new ShapeFile();

			shapeFile.ShapeType = ShapeType.Point;

			//Create a CR_DBF object that will hold the data
			var dbf = new CR_DBF();

			//Add a Character Column to the DBF.
			CR_DBF_Column colObj = new CR_DBF_Column();
			colObj.ColumnType = CR_DBF_ColumnType.Character;
			// One 20-character text column holds every label.
			colObj.FieldLength = 20;
			colObj.DecimalCount = 0;
			colObj.ColumnNumber = 0;
			// This name matches the default label field that DisplayCurrentShapePoints falls back
			// to when the drawing settings name none.
			colObj.FieldName = "AUTO_ID";
			dbf.Columns.Add(colObj);


			foreach (NewPoint item in soilTestPoints)
			{

				AddRow(shapeFile, dbf, item.lat, item.lng, item.label);

			}



			// The DBF is attached only after all rows are added.
			shapeFile.CR_DBF = dbf;
			return shapeFile;
		}


        #region AddMarker

        /// <summary>
        /// Builds a custom pin icon by drawing the title over the embedded flag image, scaled for
        /// screen density.
        /// </summary>
        public void AddMarker(CRLatLon latLon, string title, bool draggable)
        {
            var deviceDisplay = DeviceDisplay.MainDisplayInfo;
            var pin2 = new Xamarin.Forms.GoogleMaps.Pin();

            pin2.IsDraggable = draggable;

            pin2.Position = new Position(latLon.Lat, latLon.Lon);


            SkiaSharp.SKBitmap bitmap;
            var density = deviceDisplay.Density;
            
            ImageSource imageSource = ImageSource.FromFile("soiltestmarkerflag.png");
            string resourceName = "BelroVan.Icons.soiltestmarkerflag.png";

            // The flag is read from the embedded resource; the ImageSource created just above is
            // not used for the icon.
            using (var stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream(resourceName))
            {
                bitmap = SkiaSharp.SKBitmap.Decode(stream);
            }

            float textSize = 14;
            float ImageScaleFactor = 1;
            // Density 3 or more gives text 56 and scale 3. Density from 1 up to 3 gives text 28
            // and scale 2. Anything lower gives text 14 and scale 1.
            if (density >= 3.0)
            {
                textSize = 56;
                ImageScaleFactor = 3f;
            }
            else if (density >= 1.0)
            {
                textSize = 28;
                ImageScaleFactor = 2f;
            }
            else
            {
                textSize = 14;
                ImageScaleFactor = 1f;
            }

            if (title.Length > 3)
            {
                // Titles longer than three characters widen the flag. For example, at density 2 a
                // four-character title gives scale 3 with text 28, so a 40×60 flag becomes
                // 120×180.
                ImageScaleFactor = ImageScaleFactor * 1.5f;
            }

            var scaledBitmap = new SkiaSharp.SKBitmap((int)Math.Round(bitmap.Width * ImageScaleFactor), (int)Math.Round(bitmap.Height * ImageScaleFactor), bitmap.ColorType, bitmap.AlphaType);

            var canvas = new SkiaSharp.SKCanvas(scaledBitmap);

            // The matrix enlarges only the flag drawing. Resetting it means the text is positioned
            // and sized in scaled pixels rather than being scaled a second time.
            canvas.SetMatrix(SkiaSharp.SKMatrix.MakeScale(ImageScaleFactor, ImageScaleFactor));
            canvas.DrawBitmap(bitmap, 0, 0);
            canvas.ResetMatrix();

            var markerPaint = new SkiaSharp.SKPaint();
            markerPaint.Color = SkiaSharp.SKColors.Black;
            markerPaint.TextSize = textSize;
            markerPaint.IsAntialias = true;
            markerPaint.IsStroke = false;
            markerPaint.TextAlign = SkiaSharp.SKTextAlign.Center;
            var textWidth = markerPaint.MeasureText(title);
            // Text is centred horizontally, with its baseline at half the bitmap's height.
            canvas.DrawText(title, scaledBitmap.Width / 2f, scaledBitmap.Height / 2f, markerPaint);



            Stream skStream = SkiaSharp.SKImage.FromBitmap(scaledBitmap).Encode().AsStream();

            pin2.Icon = BitmapDescriptorFactory.FromStream(skStream);

            // The pin's label also carries the title, besides the image drawn on the icon.
            pin2.Label = title;
            SampleMap.Pins.Add(pin2);
        }
        #endregion
	}

	/// <summary>
	/// Plain latitude, longitude and label record that carries points from the map to the shapefile
	/// writer.
	/// </summary>
	public class NewPoint
	{
		public double lat { get; set; }
		public double lng { get; set; }
		public string label { get; set; }
	}
}

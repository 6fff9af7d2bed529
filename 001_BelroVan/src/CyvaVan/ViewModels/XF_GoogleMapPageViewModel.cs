/*
 * Backs a map page: holds the layer files shown in a reorderable list, draws them and any passed
 * points onto an ICRMapView through GenericMap_Manager, and lets the user drag markers and then
 * save or cancel the moves. The constructor loads XF_GoogleMap_Args. SetCRMapView must then supply
 * the map view, which triggers the first full draw in RefreshData, and later layer toggles and
 * reorders redraw through RefreshFiles or RefreshFiles2. Marker drags flow from PinDragEndCommand
 * into DraggingMarkerEndedAction, which records pending coordinates; SaveChangesAction writes them
 * to tagged points or shapefiles, while CancelChangesAction moves markers back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelroVan;
using RenraTec;
using RenraTec.GIS;
using RenraTec.Models;

using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace CyvaVan.ViewModels
{
    public class XF_GoogleMapPageViewModel : INotifyPropertyChanged
    {
        private Color layerLegendBackgroundColor;
        public Color LayerLegendBackgroundColor
        {
            get { return layerLegendBackgroundColor; }
            set
            {
                layerLegendBackgroundColor = value;
                OnPropertyChanged(nameof(LayerLegendBackgroundColor));
            }
        }
        private ObservableListCollection<GenericMap_File> _files;
        public ObservableListCollection<GenericMap_File> Files
        {
            get { return _files; }
            set
            {
                _files = value;
                OnPropertyChanged(nameof(Files));
            }
        }
        private GenericMap_Manager genericMap_Manager = new GenericMap_Manager();
        /// <summary>
        /// Receives every marker the manager adds. Save, cancel and drag handling read marker data
        /// back from it, and EndPinDrag only records positions when it is an
        /// XF_GoogleMapMarkerController.
        /// </summary>
        public IGeneric_Map_MarkerController generic_Map_MarkerController;
        /// <summary>
        /// Null until SetCRMapView runs. RefreshFiles, RefreshFiles2 and the single-point branch of
        /// RefreshData use it without a null check.
        /// </summary>
        private ICRMapView crMapView;
        public ICRDataContext dataContext;

        /// <summary>
        /// Location the navigate command falls back to when there are no tagged points. It is
        /// updated by RefreshData, by drags and by cancels.
        /// </summary>
        public CRLatLon centerpoint = new CRLatLon(0, 0);
        public List<CRGIS_Point> points = new List<CRGIS_Point>();
        public List<TaggedPointDB_MapDisplay> taggedPoints = new List<TaggedPointDB_MapDisplay>();

        private bool _allowLayerOrdering;
        private Rectangle _layerListBounds;
        private double _layerListHeight;
        private Image legendImage;
        private string toggleLegendButtonText;
        private bool _allowMapClick;
        private bool _mapLegendVisible;
        private string _mapTitle;

        private bool _soilSamplesNeedSaving;
        private bool _layersSelectorVisible;
        private bool _myLocationEnabled;
        /// <summary>
        /// Starts true and is cleared only at the end of the constructor's args branch, so with
        /// null args RefreshFiles never draws.
        /// </summary>
        private bool IsInitializing = true;
        public bool unSavedChanges;

        public bool AllowLayerOrdering
        {
            get { return _allowLayerOrdering; }
            set
            {
                _allowLayerOrdering = value;
                OnPropertyChanged(nameof(AllowLayerOrdering));
            }
        }

        public Rectangle LayerListBounds
        {
            get { return _layerListBounds; }
            set
            {
                _layerListBounds = value;
                OnPropertyChanged(nameof(LayerListBounds));
            }
        }

        public double LayerListHeight
        {
            get { return _layerListHeight; }
            set
            {
                _layerListHeight = value;
                OnPropertyChanged(nameof(LayerListHeight));
            }
        }

        public Image LegendImage
        {
            get { return legendImage; }
            set
            {
                legendImage = value;
                OnPropertyChanged(nameof(LegendImage));
            }
        }

        public string ToggleLegendButtonText
        {
            get { return toggleLegendButtonText; }
            set
            {
                toggleLegendButtonText = value;
                OnPropertyChanged(nameof(ToggleLegendButtonText));
            }
        }

        /// <summary>
        /// The bound MapClickedCommand exists only while clicks are allowed; setting false drops it
        /// so the map has no click command to run.
        /// </summary>
        public bool AllowMapClick
        {
            get { return _allowMapClick;}
            set
            {
                _allowMapClick = value;
                if(value)
                {
                    MapClickedCommand = new Command(HandleMapClicked);
                }
                else
                {
                    MapClickedCommand = null;
                }
                OnPropertyChanged(nameof(AllowMapClick));
            }
        }

        public bool MapLegendVisible
        {
            get { return _mapLegendVisible; }
            set
            {
                _mapLegendVisible = value;
                OnPropertyChanged(nameof(MapLegendVisible));
            }
        }

        public string MapTitle
        {
            get { return _mapTitle;}
            set
            {
                _mapTitle = value;
                OnPropertyChanged(nameof(MapTitle));
            }
        }

        bool LegendHiddenForButtons;
        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(
                this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Hides the legend while the save and cancel controls are needed and restores it
        /// afterwards. Example: legend shown, set true, legend hidden and LegendHiddenForButtons
        /// set; set false, legend shown again. If the user had already hidden the legend, the flag
        /// stays false and the legend stays hidden.
        /// </summary>
        public bool SoilSamplesNeedSaving
        {
            get { return _soilSamplesNeedSaving; }
            set {
                _soilSamplesNeedSaving = value;
                if (value)
                {
                    if (MapLegendVisible)
                    {
                        MapLegendVisible = false;
                        LegendHiddenForButtons = true;
                    }
                }
                else
                {
                    if (LegendHiddenForButtons)
                    {
                        MapLegendVisible = true;
                        LegendHiddenForButtons = false;
                    }
                }
                OnPropertyChanged("SoilSamplesNeedSaving");
            }
        }

        public bool LayersSelectorVisible
        {
            get { return _layersSelectorVisible; }
            set
            {
                _layersSelectorVisible = value;
                OnPropertyChanged(nameof(LayersSelectorVisible));
            }
        }

        public bool MyLocationEnabled
        {
            get { return _myLocationEnabled; }
            set
            {
                _myLocationEnabled = value;
                OnPropertyChanged(nameof(MyLocationEnabled));
            }
        }

        public Command SaveSoilSamplesCommand { get; set; }
        public Command CancelSoilSamplesCommand { get; set; }
        public Command MapClickedCommand { get; set; }
        public Command UpdateSoilSamplesCommand { get; set; }
        public ICommand PinDragStartCommand { get; set; }
        public ICommand PinDragEndCommand { get; set; }
        public ICommand PinDraggingCommand { get; set; }
        public ICommand ItemDragged { get; set; }
        public ICommand ItemDraggedOver { get; set; }
        public ICommand ItemDragLeave { get; set; }
        public ICommand ItemDropped { get; set; }
        private bool showNavigateOption;

        public bool ShowNavigationOption
        {
            get { return showNavigateOption; }
            set
            {
                showNavigateOption = value;
                OnPropertyChanged(nameof(ShowNavigationOption));
            }
        }

        private void LayerOrderChanged(Object sender, EventArgs e)
        {
            RefreshFiles();
        }
        /// <summary>
        /// Sizes the layer list at 50 units per file, for example 3 files give a height of 150.
        /// </summary>
        private void LayersChanged(Object sender, EventArgs e)
        {
            LayerListHeight = Files.Count*50;
        }

        /// <summary>
        /// Snapshot of each file's Visible value, kept in the same order as Files.
        /// ChangeAndroidLayerVisibility looks entries up by a file's index, so the constructor and
        /// LayerDropped rebuild it whenever order or content is loaded.
        /// </summary>
        private List<bool> _savedVisibilityList = new List<bool>();
        public XF_GoogleMapPageViewModel(NavigationState appNavigation, IGeneric_Map_MarkerController generic_Map_MarkerController, XF_GoogleMap_Args args)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                LayerLegendBackgroundColor = new Color(255, 255, 255);
            }
            ToggleLayerAndroidCommand = new AsyncCommand<object>(ChangeAndroidLayerVisibility);

            Files = new ObservableListCollection<GenericMap_File>();
            // Handlers are attached before Files is filled, so the initial UpdateRange already
            // sets LayerListHeight.
            Files.OrderChanged += LayerOrderChanged;
            Files.CollectionChanged += LayersChanged;

            LayersSelectorVisible = false;
            MapLegendVisible = true;
            ShowNavigationOption = false;
            ToggleLegendButtonText = "Hide Map Legend";
            this.generic_Map_MarkerController = generic_Map_MarkerController;
            AllowLayerOrdering = true;
            SoilSamplesNeedSaving = false;
            SaveSoilSamplesCommand = new Command(SaveSoilSamples);
            CancelSoilSamplesCommand = new Command(CancelSoilSamples);
            UpdateSoilSamplesCommand = new Command(UpdateSoilSamples);
            PinDragStartCommand = new Command<PinDragEventArgs>(StartPinDrag);
            PinDragEndCommand = new Command<PinDragEventArgs>(EndPinDrag);
            PinDraggingCommand = new Command<PinDragEventArgs>(PinDragging);
            ItemDragged = new Command<Object>(LayerDragging);
            ItemDropped = new Command<Object>(LayerDropped);
            MyLocationEnabled = true;
            LegendImage = new Image();

            if (args != null)
            {
                IsInitializing = true;
                // The data context is taken from appNavigation. IsInitializing stays true during
                // UpdateRange so any order notification does not reach RefreshFiles before a map
                // view exists.
                dataContext = appNavigation.DataContext;
                Files.UpdateRange(args.Files);

                foreach (var file in args.Files)
                {
                    _savedVisibilityList.Add(file.Visible);
                }
                points = args.points;
                taggedPoints = args.taggedPoints;
                AllowMapClick = args.allowMapClick;
                ShowNavigationOption = args.showNavigateButton;
                MapTitle = args.Title;
                IsInitializing = false;
            }
        }

        GenericMap_File ItemBeingDragged;

        /// <summary>
        /// Remembers the layer the user started dragging; LayerDropped needs it to know what to
        /// move.
        /// </summary>
        void LayerDragging(Object tag)
        {
            GenericMap_File file = tag as GenericMap_File;
            if (file != null)
            {
                ItemBeingDragged = file;
            }
        }

        /// <summary>
        /// Moves the dragged layer in front of the layer it was dropped on. The dragged item is
        /// removed first, and the target's index is then read from the shortened list. Example:
        /// [A,B,C,D], drag A onto C, giving [B,C,D] with C at 1, so the result is [B,A,C,D].
        /// Dragging D onto B gives [A,D,B,C]. Dropping a layer on itself does nothing.
        /// </summary>
        async void LayerDropped(Object tag)
        {
            GenericMap_File file2 = tag as GenericMap_File;
            if(file2 != null)
            {
                GenericMap_File ContactToDropOn = file2;
                if (ItemBeingDragged != null && ContactToDropOn != null && ItemBeingDragged != ContactToDropOn)
                {
                    _savedVisibilityList.Clear();
                    int index = Files.IndexOf(ItemBeingDragged);
                    Files.RemoveAt(index);
                    int dropIndex = Files.IndexOf(ContactToDropOn);
                    Files.Insert(dropIndex, ItemBeingDragged);
                    // Rebuilds the visibility snapshot in the new order so indexes keep matching
                    // Files.
                    foreach(var file in Files)
                    {
                        _savedVisibilityList.Add(file.Visible);
                    }
                    ItemBeingDragged = null;
                    await RefreshFiles2();
                }
            }
        }

        public virtual void HandleMapClicked()
        {
        }

        private void StartPinDrag(PinDragEventArgs args)
        {
        }

        /// <summary>
        /// Marks the samples as needing saving even when the controller type records no position,
        /// which still shows the save controls and hides the legend.
        /// </summary>
        private void EndPinDrag(PinDragEventArgs args)
        {
            if (generic_Map_MarkerController is XF_GoogleMapMarkerController)
            {
                var xF_GoogleMapMarkerController = (XF_GoogleMapMarkerController)generic_Map_MarkerController;
                MarkerData markerData = xF_GoogleMapMarkerController.GetMarkerData(args.Pin);
                DraggingMarkerEndedAction(markerData, args.Pin.Position);
            }
            SoilSamplesNeedSaving = true;
        }

        private void PinDragging(PinDragEventArgs args)
        {
        }

        private void SaveSoilSamples()
        {
            SoilSamplesNeedSaving = false;
            SaveChangesAction();
        }

        private void CancelSoilSamples()
        {
            SoilSamplesNeedSaving = false;
            CancelChangesAction();
        }

        /// <summary>
        /// Only dismisses the pending state; no marker data is written or reverted.
        /// </summary>
        private void UpdateSoilSamples()
        {
            SoilSamplesNeedSaving = false;
        }

        public ICommand ToggleLayerListCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (LayersSelectorVisible)
                    {
                        LayersSelectorVisible = false;
                    }
                    else
                    {
                        LayersSelectorVisible = true;
                    }
                });
            }
        }

        /// <summary>
        /// Looks the file up by FileName (first match) and puts a fresh copy with the opposite
        /// Visible value at the same index. Only FileName, FileMode, FilePath and Visible are
        /// carried over. RefreshFiles then redraws overlays.
        /// </summary>
        public ICommand ToggleLayerCommand
        {
            get
            {
                return new Command<string>((string s) =>
                {
                    GenericMap_File file = Files.Where(f => f.FileName == s).FirstOrDefault();
                    if (file != null)
                    {
                        int index = Files.IndexOf(file);
                        GenericMap_File f2 = new GenericMap_File();
                        f2.FileName = file.FileName;
                        f2.FileMode = file.FileMode;
                        f2.FilePath = file.FilePath;
                        f2.Visible = !file.Visible;
                        Files[index] = f2;
                        RefreshFiles();
                    }
                });
            }
        }

        public ICommand ToggleLayerAndroidCommand { get; }
        /// <summary>
        /// Called after the bound control has already changed the file's Visible value. It redraws
        /// only when that value differs from the snapshot and then stores it. A repeated call with
        /// no real change, for example a binding echo, causes no redraw.
        /// </summary>
        private async Task ChangeAndroidLayerVisibility(object tag)
        {
            GenericMap_File ffile = tag as GenericMap_File;
            if (ffile != null)
            {
                int index = Files.IndexOf(ffile);
                if (ffile.Visible != _savedVisibilityList[index])
                {
                    await RefreshFiles2();
                    _savedVisibilityList[index] = ffile.Visible;
                }
            }
        }

        public ICommand ToggleLegendCommand
        {
            get
            {
                return new Command(() =>
                {
                    if (MapLegendVisible)
                    {
                        MapLegendVisible = false;
                        ToggleLegendButtonText = "Show Map Legend";
                    }
                    else
                    {
                        MapLegendVisible = true;
                        ToggleLegendButtonText = "Hide Map Legend";
                    }
                });
            }
        }

        /// <summary>
        /// Must run before any layer refresh. It stores the view and performs the first full draw.
        /// </summary>
        public void SetCRMapView(ICRMapView crMapView)
        {
            this.crMapView = crMapView;
            RefreshData();
        }

        /// <summary>
        /// Clears the map and the marker controller, then re-adds every visible file and collects
        /// each non-null load result for centering. Files are walked from last to first, so the
        /// first entry in the list is added last.
        /// </summary>
        public void RefreshData()
        {
            if (crMapView != null)
            {
                crMapView.Clear();
            }
            generic_Map_MarkerController.Clear();

            List<Generic_Map_LoadLayer_Result> results = new List<Generic_Map_LoadLayer_Result>();
            List<string> filePaths = new List<string>();
            for (int i = Files.Count - 1; i >= 0; i--)
            {
                GenericMap_File file = Files[i];
                if (file.Visible)
                {
                    filePaths.Add(file.FileName);
                    var result = genericMap_Manager.AddFile(dataContext, file, crMapView, generic_Map_MarkerController);
                    if (result != null)
                    {
                        results.Add(result);
                    }
                }
            }

            // Plain points take precedence; tagged points are drawn only when there are no plain
            // points.
            if (points.Count > 0)
            {
                results.Add(genericMap_Manager.AddCRGIS_Points(dataContext, points, crMapView));
            } 
            else if (taggedPoints.Count > 0)
            {
                results.Add(genericMap_Manager.AddTagged_Points(dataContext,taggedPoints, generic_Map_MarkerController, crMapView));
            }

            if (Global.DebugGoogleMapsSAProblem)
            {
                var fileNames = String.Join(",", filePaths);
                dataContext.Logger.Error("GenericMap_ViewModel SetupFiles " + fileNames);
            }

            // With exactly one point, the map pins and centers on it at zoom 14. Otherwise the
            // manager derives a center from all load results and that becomes centerpoint.
            if (points.Count == 1)
            {

                centerpoint = new CRLatLon(points[0].GPSLocation.latitude, points[0].GPSLocation.longitude);
                crMapView.AddSimplePin(centerpoint, "");
                crMapView.CenterAtPoint(centerpoint, 14);
            }
            else
            {
                centerpoint = genericMap_Manager.MoveToCenter(dataContext,results, crMapView);

            }

            if(results.Count > 0)
            {
                _ = results[0].SaveChangesHeaderVisible;
            }
        }

        /// <summary>
        /// Lighter redraw used for toggles and reorders: only overlays are cleared and visible
        /// files re-added in reverse order, while markers stay. Nothing happens while
        /// IsInitializing is true.
        /// </summary>
        public void RefreshFiles()
        {
            if(!IsInitializing)
            {
                LegendImage.Source = null;
                crMapView.ClearOverlays();
                for (int i = Files.Count - 1; i >= 0; i--)
                {
                    GenericMap_File file = Files[i];
                    if (file.Visible)
                    {
                        var result = genericMap_Manager.AddFile(dataContext, file, crMapView, generic_Map_MarkerController);
                    }
                }
            }
        }

        /// <summary>
        /// Clears markers as well as overlays and hands all visible files, reversed, to the manager
        /// as one group. The work runs synchronously and a completed task is returned.
        /// </summary>
        public Task RefreshFiles2()
        {
            LegendImage.Source = null;
            crMapView.ClearMarkers();
            crMapView.ClearOverlays();

            List<GenericMap_File> filesTemp = Files.Where(x => x.Visible == true).Reverse().ToList();
            genericMap_Manager.AddFileGroup(dataContext, filesTemp, crMapView, generic_Map_MarkerController);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Commits pending marker moves. Tagged points are saved through TaggedPointDB_Manager.
        /// Shapefile markers update their point record in a loaded copy of the file, and each
        /// touched shapefile is written once at the end.
        /// </summary>
        public void SaveChangesAction()
        {
            // Caches each shapefile by path so several markers from one file edit the same
            // in-memory copy and cause one save.
            var ht = new Dictionary<string, ShapeFile>();

            foreach (MarkerData markerData in generic_Map_MarkerController.MarkerData_List())
            {
                if (markerData is TaggedPointDB_MapDisplay_AndMarker)
                {
                    TaggedPointDB_MapDisplay taggedPointDB_MapDisplay = ((TaggedPointDB_MapDisplay_AndMarker)markerData).TaggedPointDB_MapDisplay;
                    
                    if(taggedPointDB_MapDisplay.UnsavedChanges)
                    {
                        var tp = taggedPointDB_MapDisplay.TaggedPoint;
                        // Compares at six decimals using the current culture, so 45.1234561 and
                        // 45.1234564 both give 45.123456 and nothing is saved. The pending flag is
                        // cleared either way.
                        if (tp.latitude.ToString("0.000000") != taggedPointDB_MapDisplay.NewLatitude.ToString("0.000000") || tp.longitude.ToString("0.000000") != taggedPointDB_MapDisplay.NewLongitude.ToString("0.000000"))
                        {
                            tp.latitude = taggedPointDB_MapDisplay.NewLatitude;
                            tp.longitude = taggedPointDB_MapDisplay.NewLongitude;
                            TaggedPointDB_Manager.Save(tp);
                        }
                        taggedPointDB_MapDisplay.UnsavedChanges = false;
                    }
                }
                else if (markerData is MarkerData_Shp)
                {
                    var markerData_Shp = (MarkerData_Shp)markerData;
                    if (markerData_Shp.UnsavedChanges)
                    {
                        ShapeFile sh = null;
                        if (ht.ContainsKey(markerData_Shp.GenericMapFile.FilePath))
                        {
                            sh = ht[markerData_Shp.GenericMapFile.FilePath];
                        }
                        else
                        {
                            var crgis = dataContext.CRGIS;
                            FilePathDevice selectedDevicePath = new FilePathDevice(markerData_Shp.GenericMapFile.FilePath);
                            
                            FilePathApp selectedAppPath = dataContext.IO.Path.GetFilePathApp(selectedDevicePath);
                            // The .gkt_vaf and .dbf companions are used only if they exist next to
                            // the shapefile; otherwise an empty path is passed.
                            FilePathApp possibleVafPath = dataContext.IO.Path.ReplaceExtension(selectedAppPath, ".gkt_vaf");
                            FilePathApp vafPath = new FilePathApp("");
                            if (dataContext.IO.File.Exists(possibleVafPath))
                            {
                                vafPath = possibleVafPath;
                            }

                            FilePathApp possibleDbPath = dataContext.IO.Path.ReplaceExtension(selectedAppPath, ".dbf");
                            FilePathApp dbPath = new FilePathApp("");
                            if (dataContext.IO.File.Exists(possibleDbPath))
                            {
                                dbPath = possibleDbPath;
                            }
                            sh = crgis.LoadShapeFile(selectedAppPath, dbPath, vafPath);
                            ht.Add(markerData_Shp.GenericMapFile.FilePath, sh);
                        }

                        // Skips record numbers beyond the file and any non-point record, but still
                        // clears the pending flag.
                        if(sh.Records.Count > markerData_Shp.PointRecordNumber)
                        {
                            var shapeRecord = sh.Records[markerData_Shp.PointRecordNumber];
                            if (shapeRecord.ShapeType == ShapeType.Point)
                            {
                                PointRecord pt = shapeRecord as PointRecord;
                                markerData_Shp.Longitude = markerData_Shp.NewLongitude;
                                markerData_Shp.Latitude = markerData_Shp.NewLatitude;
                                // Shapefile points store longitude as X and latitude as Y.
                                pt.X = markerData_Shp.Longitude;
                                pt.Y = markerData_Shp.Latitude;
                            }
                        }
                        markerData_Shp.UnsavedChanges = false;
                    }
                }
            }

            foreach (var pth in ht)
            {
                pth.Value.SaveToFile(dataContext, new FilePathApp(pth.Key));
            }
        }

        /// <summary>
        /// Navigates to the first tagged point if any exist, else to centerpoint. Invariant culture
        /// keeps the decimal separator a dot in the URL. Platforms other than iOS and Android
        /// launch nothing.
        /// </summary>
        public ICommand NavigateCommand => new Command(async () =>
        {
            double lat = 0f;
            double lon = 0f;
            if(taggedPoints !=null && taggedPoints.Count>0)
            {
                lat = taggedPoints[0].TaggedPoint.latitude;
                lon = taggedPoints[0].TaggedPoint.longitude;
            }
            else
            {
                lat = centerpoint.Lat;
                lon = centerpoint.Lon;
            }

            if (Device.RuntimePlatform == "iOS")
            {
                await Launcher.OpenAsync(string.Format(System.Globalization.CultureInfo.InvariantCulture, "maps://?daddr={0},{1}&t=s", lat, lon));
            }
            if (Device.RuntimePlatform == "Android")
            {
                await Launcher.OpenAsync(string.Format(System.Globalization.CultureInfo.InvariantCulture, "google.navigation:q={0},{1}", lat, lon));
            }
        });

        /// <summary>
        /// Moves each pending marker back to its last committed position. For tagged points that is
        /// the stored TaggedPoint; for shapefile markers it is Latitude and Longitude, and the New
        /// values are reset to them. centerpoint ends at the last marker reverted.
        /// </summary>
        public void CancelChangesAction()
        {
            foreach (MarkerData markerData in generic_Map_MarkerController.MarkerData_List())
            {
                if (markerData is TaggedPointDB_MapDisplay_AndMarker)
                {
                    TaggedPointDB_MapDisplay_AndMarker taggedPointDB_MapDisplayAndMarker = (TaggedPointDB_MapDisplay_AndMarker)markerData;
                    TaggedPointDB_MapDisplay taggedpoint_MapDisplay = taggedPointDB_MapDisplayAndMarker.TaggedPointDB_MapDisplay;
                    TaggedPointDB tp = taggedpoint_MapDisplay.TaggedPoint; ICRMapMarker crMapMarker_Data = taggedPointDB_MapDisplayAndMarker.CRMapMarker;
                    if (taggedpoint_MapDisplay.UnsavedChanges)
                    {
                        CRLatLon newLatLng = new CRLatLon(tp.latitude, tp.longitude);
                        crMapMarker_Data.SetPosition(newLatLng);
                        taggedpoint_MapDisplay.UnsavedChanges = false;
                        centerpoint = newLatLng;
                    }
                }
                else if (markerData is MarkerData_Shp)
                {
                    MarkerData_Shp markerData_Shp = (MarkerData_Shp)markerData;
                    ICRMapMarker crMapMarker_Data = markerData_Shp.CRMapMarker;
                    if (markerData_Shp.UnsavedChanges)
                    {
                        CRLatLon newLatLng = new CRLatLon(markerData_Shp.Latitude, markerData_Shp.Longitude);
                        crMapMarker_Data.SetPosition(newLatLng);
                        markerData_Shp.NewLatitude = markerData_Shp.Latitude;
                        markerData_Shp.NewLongitude = markerData_Shp.Longitude;
                        markerData_Shp.UnsavedChanges = false;
                        centerpoint = newLatLng;
                    }
                }
            }
        }

        /// <summary>
        /// Records a drag as pending only if the end position differs at six decimals (invariant
        /// culture) from the committed position. Tagged points compare against their TaggedPoint
        /// and shapefile markers against Latitude and Longitude. A drag that does not change the
        /// rounded value leaves the marker unchanged and not pending.
        /// </summary>
        public void DraggingMarkerEndedAction(MarkerData markerData, Position endDragPosition)
        {
            if (markerData is TaggedPointDB_MapDisplay_AndMarker)
            {
                TaggedPointDB_MapDisplay taggedPointDB_MapDisplay = ((TaggedPointDB_MapDisplay_AndMarker)markerData).TaggedPointDB_MapDisplay;
                TaggedPointDB tp = taggedPointDB_MapDisplay.TaggedPoint;
                if (tp.latitude.ToString("0.000000",System.Globalization.CultureInfo.InvariantCulture) != endDragPosition.Latitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) || tp.longitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) != endDragPosition.Longitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture))
                {
                    taggedPointDB_MapDisplay.NewLatitude = endDragPosition.Latitude;
                    taggedPointDB_MapDisplay.NewLongitude = endDragPosition.Longitude;
                    taggedPointDB_MapDisplay.UnsavedChanges = true;
                    centerpoint =new CRLatLon(endDragPosition.Latitude,endDragPosition.Longitude);
                }
            }
            else if(markerData is MarkerData_Shp)
            {
                MarkerData_Shp markerData_Shp = (MarkerData_Shp)markerData;
                if (markerData_Shp.Latitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) != endDragPosition.Latitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) || markerData_Shp.Longitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) != endDragPosition.Longitude.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture))
                {
                    markerData_Shp.NewLatitude = endDragPosition.Latitude;
                    markerData_Shp.NewLongitude = endDragPosition.Longitude;
                    markerData_Shp.UnsavedChanges = true;
                    centerpoint = new CRLatLon(endDragPosition.Latitude, endDragPosition.Longitude);
                }
            }
        }
    }
}

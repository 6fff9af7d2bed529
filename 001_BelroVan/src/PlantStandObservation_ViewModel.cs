/*
 * Backs a screen for adding, editing or viewing one plant stand observation: five zone counts with
 * pictures, a general field picture, notes and a computed plant stand average. The constructor
 * builds or loads the record into psoObj, and RefreshData then rebuilds the zone cells,
 * thumbnails, crop names and map flags from that record; the picture commands call RefreshData
 * again after changing it. When a zone's comma-separated counts change, CalculateAvgFromCounts
 * turns them into a per-zone density from the row spacing and count length, and
 * CalculateFieldAverage combines the five zones into one figure. Edits go straight into
 * psoObj.plantStandObservationDB, but only the accept command saves it. Zone cells are found both
 * by position 0 to 4 and by the tags Zone1 to Zone5, so these must stay in step across every
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenraTec.Helper;

using Xamarin.Forms;
using Xamarin.Essentials;
using System.Globalization;
using System.Windows.Input;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using System.IO;

namespace BelroVan
{
    /// <summary>
    /// ZoneDetails, CropVarietyName, FieldDB, CreatedByCell and navigationState are used here but
    /// declared in the base Observation_ViewModel, so RefreshData and the averaging code depend on
    /// that base keeping ZoneDetails as an indexable list of ObservationDetails cells.
    /// </summary>
    public class PlantStandObservation_ViewModel : ViewModels.Observation_ViewModel
    {
        /// <summary>
        /// Both unit strings are lower case because RefreshData lower-cases the stored
        /// plantStandUnit before comparing it with them; any unit other than PLANTS_PER_FT2,
        /// including an empty one, counts as per-acre for CalculateByPlantsPerAcre.
        /// </summary>
        const string PLANTS_PER_FT2 = "plants/ft2";
        const string PLANTS_PER_ACRE = "plants/acre";
        /// <summary>
        /// Square feet in one acre; RecalculatePlantStandZoneAvg multiplies a
        /// plants-per-square-foot density by it, so 2.4 plants/ft2 becomes 2.4 × 43560 = 104,544
        /// plants/acre.
        /// </summary>
        const double PLANTS_PER_ACRE_CONVERSION = 43560;

        private FarmContactDB _FarmContactDB;
        /// <summary>
        /// Copied from the navigation state's farm contact in the constructor; before that it holds
        /// the empty GUID string.
        /// </summary>
        public string _FarmContactID = Guid.Empty.ToString();
        /// <summary>
        /// The observation being edited, shared by every handler in this class. Its
        /// plantStandObservationDB record is changed in place as the user types, picks pictures or
        /// changes the unit, and is the object that ChangesExist inspects and AcceptButtonPressed
        /// saves.
        /// </summary>
        private PlantStandObservationObject psoObj;
        /// <summary>
        /// Only the value "view" is checked, in ScreenTitle; any other value lets _isAdd choose the
        /// title.
        /// </summary>
        public string requestType = "";
        /// <summary>
        /// True when the constructor built a new record instead of loading one; it chooses the
        /// screen title and whether removing a zone picture rebuilds the screen.
        /// </summary>
        private bool _isAdd;
        private bool _calculateByPlantsPerAcre;
        /// <summary>
        /// RefreshData copies this into KeepOriginalPictureSizes each time it runs.
        /// </summary>
        private bool keepOriginalImageSize;
        private double _plantStandAverage;
        private double countLengthValue;
        private String countLengthUnit;
        /// <summary>
        /// Its negation is what AttachPictureButtonPressed passes to AttachPicture.
        /// </summary>
        private bool keepOriginalPictureSizes;
        private DateTime _createdDate;
        private string _plantStandObservationUnit;

        public bool CalculateByPlantsPerAcre
        {
            get
            {
                return _calculateByPlantsPerAcre;
            }
            set
            {
                _calculateByPlantsPerAcre = value;
                OnPropertyChanged("CalculateByPlantsPerAcre");
            }
        }
        public double PlantStandAverage
        {
            get
            {
                return _plantStandAverage;
            }
            set
            {
                _plantStandAverage = value;
                OnPropertyChanged("PlantStandAverage");
            }
        }
        public double CountLengthValue
        {
            get
            {
                return countLengthValue;
            }
            set
            {
                countLengthValue = value;
                OnPropertyChanged("CountLengthValue");
            }
        }
        public string CountLengthUnit
        {
            get
            {
                return countLengthUnit;
            }
            set
            {
                countLengthUnit = value;
                OnPropertyChanged("CountLengthUnit");
            }
        }
        public bool KeepOriginalPictureSizes
        {
            get
            {
                return keepOriginalPictureSizes;
            }
            set
            {
                keepOriginalPictureSizes = value;
                OnPropertyChanged("KeepOriginalPictureSizes");
            }
        }
        public DateTime CreatedDate
        {
            get
            {
                return _createdDate;
            }
            set
            {
                _createdDate = value;
                // Setting the date also writes its ticks into psoObj.plantStandObservationDB
                // through ObservationDateChanged, so the record must exist before this setter
                // runs; the constructor and RefreshData both set it from the stored ticks, which
                // writes the same value back.
                ObservationDateChanged(value);
                OnPropertyChanged("CreatedDate");
            }
        }

        public string PlantStandObservationUnit
        {
            get
            {
                return _plantStandObservationUnit;
            }
            set
            {
                _plantStandObservationUnit = value;
                OnPropertyChanged("PlantStandObservationUnit");
            }
        }

        /// <summary>
        /// Worked through: requestType "view" gives View Observation whatever _isAdd is; otherwise
        /// _isAdd true gives Add Observation and false gives Edit Observation. The title is
        /// computed on each read and raises no change notification of its own.
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                string title = "";
                if (requestType == "view")
                {
                    title = "View Observation";
                }
                else
                {
                    title = (_isAdd) ? "Add Observation" : "Edit Observation";
                }
                return title;
            }
        }

        private IFarm farm;
        /// <summary>
        /// UTM zone number of the farm, worked out once in the constructor and handed to the map
        /// viewer by SybebexMapButtonPressed.
        /// </summary>
        private int utmZone;
        /// <summary>
        /// First .kmz file found by GetSybebexMapForField for this farm and field, or null;
        /// HasSybebexMap is set from it on every RefreshData.
        /// </summary>
        private IFileSyncFile sybebexMapKMZ; 
        /// <summary>
        /// Number of matching map files from the last GetSybebexMapForField run; more than one sets
        /// HasMultipleZoneMaps in RefreshData.
        /// </summary>
        private int numberOfZoneMaps;

        private String note;
        public String Note
        {
            get
            {
                return note;
            }
            set
            {
                note = value;
                // The typed note goes straight into the record, so ChangesExist can see it before
                // the user saves.
                UpdateNoteFromScreen(value);
                OnPropertyChanged("Note");
            }
        }

        private bool hasSybebexMap;
        public bool HasSybebexMap
        {
            get
            {
                return hasSybebexMap;
            }
            set
            {
                hasSybebexMap = value;
                OnPropertyChanged("HasSybebexMap");
            }
        }

        private bool hasMultipleZoneMaps;
        public bool HasMultipleZoneMaps
        {
            get
            {
                return hasMultipleZoneMaps;
            }
            set
            {
                hasMultipleZoneMaps = value;
                OnPropertyChanged("HasMultipleZoneMaps");
            }
        }

        /// <summary>
        /// Parsed from the record's rowSpacing string in RefreshData; RecalculatePlantStandZoneAvg
        /// uses it only when RowSpacingUnit is exactly "inches" and the value is not zero.
        /// </summary>
        private double rowSpacingValue;
        public double RowSpacingValue
        {
            get
            {
                return rowSpacingValue;
            }
            set
            {
                rowSpacingValue = value;
                OnPropertyChanged("RowSpacingValue");
            }
        }
        private String rowSpacingUnit;
        public String RowSpacingUnit
        {
            get
            {
                return rowSpacingUnit;
            }
            set
            {
                rowSpacingUnit = value;
                OnPropertyChanged("RowSpacingUnit");
            }
        }


        private bool showCropSelectLink;
        /// <summary>
        /// True when there is no field or the observation has no crop varieties, so the screen can
        /// offer the crop selection link.
        /// </summary>
        public bool ShowCropSelectLink
        {
            get
            {
                return showCropSelectLink;
            }
            set
            {
                showCropSelectLink = value;
                OnPropertyChanged("ShowCropSelectLink");
            }
        }

        private ViewModels.ImageData _generalFieldImage;
        public ViewModels.ImageData GeneralFieldImage
        {
            get
            {
                return _generalFieldImage;
            }
            set
            {
                _generalFieldImage = value;
                OnPropertyChanged("GeneralFieldImage");
            }
        }

        private bool _hasGeneralFieldImage;
        /// <summary>
        /// False both when the record has no field picture and after that picture is removed;
        /// GeneralFieldImage itself is not reset in the no-picture case.
        /// </summary>
        public bool HasGeneralFieldImage
        {
            get
            {
                return _hasGeneralFieldImage;
            }
            set
            {
                _hasGeneralFieldImage = value;
                OnPropertyChanged("HasGeneralFieldImage");
            }
        }


        private String _calculationTypeSelection;
        public String CalculationTypeSelection
        {
            get
            {
                return _calculationTypeSelection;
            }
            set
            {
                _calculationTypeSelection = value;
                // The unit change and zone recalculation happen before the property change is
                // raised, so bound views already see the new zone values when they react.
                PlantStandCalculationChanged(value);
                OnPropertyChanged("CalculationTypeSelection");
            }
        }

        PlantStandObservation_ViewModel_Args args;
        /// <summary>
        /// Takes the farm contact and farm from the navigation state, then either builds a new
        /// record (add mode) or loads an existing one by ID from the user database (edit mode) into
        /// psoObj. In add mode the new record gets the contact ID, the field passed in the args
        /// and, when that field has crop plantings this calendar year, the planting ID of the first
        /// variety found.
        /// </summary>
        public PlantStandObservation_ViewModel(NavigationState navigationState, PlantStandObservation_ViewModel_Args _args) : base (navigationState)
        {
            args = _args;
            _FarmContactDB = navigationState.theFarmContact;
            _FarmContactID = this._FarmContactDB.farmContactID;
            // The farm is wrapped once here and reused for the UTM zone and the map file lookup in
            // GetSybebexMapForField.
            this.farm = new Farm(navigationState.DataContext, (FarmDB)navigationState.theFarm);
            this.utmZone = IFarm_Manager.UtmZoneInt(this.farm);

            if (args != null)
            {
                _isAdd = args.isAdd;
                psoObj = new PlantStandObservationObject();
                if (_isAdd)
                {
                    psoObj = new PlantStandObservationObject();
                    PlantStandObservationDB psodb = new PlantStandObservationDB();
                    psodb.farmContactID = this._FarmContactDB.farmContactID;
                    if (_args.fieldDB != null)
                    {
                        psoObj.fieldDB = _args.fieldDB;
                        // Only the first variety's planting is attached; with no plantings for the
                        // current year the new record keeps whatever cropPlantingID it was created
                        // with.
                        List<CropPlantingVarietyDB> cropPlantings = GetCropPlantingVarietiesForField(_args.fieldDB);
                        if (cropPlantings.Count > 0)
                        {
                            psodb.cropPlantingID = cropPlantings.ElementAt(0).cropPlantingID;
                        }
                        psodb.fieldID = _args.fieldDB.fieldID;
                    }
                    // The final argument is true for a freshly built record here and false for the
                    // loaded one below.
                    PlantStandObservationObject_Manager.LoadFromPlantStandObservationDB(psoObj, psodb, true);

                }
                else 
                {
                    psoObj = new PlantStandObservationObject();
                    // Edit mode looks the record up by the ID from the args in
                    // navigationState.userDatabase.
                    PlantStandObservationDB psodb = PlantStandObservationDB_Manager.getPlantStandObservation(args.plantStandObservationID, navigationState.userDatabase);
                    PlantStandObservationObject_Manager.LoadFromPlantStandObservationDB(psoObj, psodb, false);
                }
                this.CreatedDate = new DateTime(psoObj.plantStandObservationDB.observationDateTicks);
            }
            else
            {
                psoObj.plantStandObservationDB = null;
            }
        }
        /// <summary>
        /// Rebuilds everything the screen shows from psoObj.plantStandObservationDB. ZoneDetails
        /// and CropVarietyName are cleared first, so the five zone cells are new objects after
        /// every call and anything holding an old cell no longer drives the screen. The method ends
        /// with CalculateFieldAverage so that PlantStandAverage matches the rebuilt cells.
        /// </summary>
        public override void RefreshData()
        {
            this.ZoneDetails.Clear();
            this.CropVarietyName.Clear();


            // Row spacing is stored as one string with number and unit separated by a single
            // space, so "30 inches" gives 30 and inches. A string that does not split into exactly
            // two parts falls back to 12 inches; if the number part fails to parse, TryParse
            // leaves 0, which later makes RecalculatePlantStandZoneAvg return 0.
            String rowSp = psoObj.plantStandObservationDB.rowSpacing;
            double rsPart1 = 12.0;
            String rsPart2 = "inches";
            String[] rowSpSpace = rowSp.Split(' ');
            if (rowSpSpace.Length == 2)
            {
                double.TryParse(rowSpSpace[0], NumberStyles.Any, CultureInfo.InvariantCulture, out rsPart1);
                rsPart2 = rowSpSpace[1];
            }
            RowSpacingUnit = rsPart2;
            RowSpacingValue = rsPart1;


            // Count length uses the same "number unit" format as row spacing, with 24 inches as
            // the fallback when the string does not split into two parts.
            String countLeng = psoObj.plantStandObservationDB.plantStandCountLength;
            double ccPart1 = 24;
            String ccPart2 = "inches";
            String[] countLengthSpace = countLeng.Split(' ');
            if (countLengthSpace.Length == 2)
            {
                double.TryParse(countLengthSpace[0], NumberStyles.Any, CultureInfo.InvariantCulture, out ccPart1);
                ccPart2 = countLengthSpace[1];
            }
            CountLengthValue = ccPart1;
            CountLengthUnit = ccPart2;

            // Crop names are listed only when the record resolves to a field and carries at least
            // one variety; in every other case the crop selection link is shown instead.
            this.FieldDB = PlantStandObservationDB_Manager.getField(psoObj.plantStandObservationDB);
            if (this.FieldDB != null)
            {
                if (psoObj.cropPlantingVarietyList.Count != 0)
                {
                    foreach (CropPlantingVarietyDB cpDB in psoObj.cropPlantingVarietyList)
                    {
                        this.CropVarietyName.Add(cpDB.cropVarietyName);
                    }
                    ShowCropSelectLink = false;
                }
                else
                {
                    ShowCropSelectLink = true;
                }
            }
            else
            {
                ShowCropSelectLink = true;
            }

            this.CreatedDate = new DateTime(psoObj.plantStandObservationDB.observationDateTicks);
            // CreatedByCell is replaced only when a creator name comes back; an empty result
            // leaves the previous value in place.
            String cby = PlantStandObservationDB_Manager.getPlantStandObservationCreator(psoObj.plantStandObservationDB);
            if (!String.IsNullOrEmpty(cby))
            {
                CreatedByCell = cby;
            }
            if (keepOriginalImageSize) { 
                KeepOriginalPictureSizes = true;
            }
            else
            {
                KeepOriginalPictureSizes = false;
            }

            // GetSybebexMapForField reads this.FieldDB, so it has to run after FieldDB is assigned
            // above.
            this.GetSybebexMapForField();
            this.HasSybebexMap = this.sybebexMapKMZ != null;
            if(numberOfZoneMaps > 1)
            {
                HasMultipleZoneMaps = true;
            }
            else
            {
                HasMultipleZoneMaps = false;
            }
            // The stored unit is lower-cased before it is compared with the constants. The
            // CalculationTypeSelection setter also runs PlantStandCalculationChanged, but
            // ZoneDetails was cleared at the top of this method, so no zone is recalculated at
            // this point.
            CalculationTypeSelection = psoObj.plantStandObservationDB.plantStandUnit.ToLower();
            PlantStandObservationUnit = psoObj.plantStandObservationDB.plantStandUnit.ToLower();
            // Any unit other than plants/ft2, including an empty string, switches the screen to
            // plants-per-acre.
            CalculateByPlantsPerAcre = (PlantStandObservationUnit == PLANTS_PER_FT2) ? false : true;


            // Each zone cell stands for a pair of the ten variable-rate zones: the cell labelled
            // Zone 1-2 is weighted by ZoneAcres 0 and 1 in CalculateFieldAverage. Its tag Zone1 to
            // Zone5 is what ImagePickerDone and CalculateAvgFromCounts switch on, and the cells
            // must be added in this order because other methods index ZoneDetails 0 to 4.
            ViewModels.ObservationDetails tempCell = new ViewModels.ObservationDetails();
            tempCell.Label = "Zone 1-2";
            tempCell.Tag = "Zone1";
            tempCell.TakePicturePrompt = "Take Zone 1-2 Picture";
            tempCell.AttachPicturePrompt = "Attach Zone 1-2 Picture";
            tempCell.ObservationCount = psoObj.plantStandObservationDB.plantStandCountsZone1;
            // The count-change handler is attached after the stored counts are assigned to the
            // cell.
            tempCell.OnObservationCountChanged += CalculateAvgFromCounts;
            FileReferenceDB fileReferenceDB1 = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone1);
            // A reference whose ID is the empty GUID is treated as no picture, which is the value
            // RemovePicture writes. HasImage is set as soon as a reference exists; only a local
            // file with a .bmp, .jpg or .pdf extension is shown directly, and anything else gets
            // the Image1Missing image with NeedsDownload set. The extension test is
            // case-sensitive, so a .JPG file takes the placeholder branch.
            if ((fileReferenceDB1 != null) && fileReferenceDB1.fileReferenceID != Guid.Empty.ToString())
            {
                String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB1);
                String ext = System.IO.Path.GetExtension(filename);

                tempCell.HasImage = true;
                if (File.Exists(filename))
                {
                    if (ext == ".bmp" || ext == ".jpg" || ext == ".pdf")
                    {
                        tempCell.ImageSet.Add(new ViewModels.ImageData() { displayImage = filename, NeedsDownload = false, fileReferenceDB = fileReferenceDB1 });
                    }
                    else
                    {
                        tempCell.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB1 });
                    }
                }
                else
                {
                    tempCell.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB1 });
                }
            }
            this.ZoneDetails.Add(tempCell);

            // Second zone pair, tag Zone2, index 1; it loads its picture with the same rules as
            // the first cell.
            ViewModels.ObservationDetails tempCell1 = new ViewModels.ObservationDetails();
            tempCell1.Label = "Zone 3-4";
            tempCell1.Tag = "Zone2";
            tempCell1.TakePicturePrompt = "Take Zone 3-4 Picture";
            tempCell1.AttachPicturePrompt = "Attach Zone 3-4 Picture";
            tempCell1.ObservationCount = psoObj.plantStandObservationDB.plantStandCountsZone2;
            tempCell1.OnObservationCountChanged += CalculateAvgFromCounts;
            FileReferenceDB fileReferenceDB2 = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone2);
            if (fileReferenceDB2 != null && fileReferenceDB2.fileReferenceID != Guid.Empty.ToString())
            {
                String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB2);
                String ext = System.IO.Path.GetExtension(filename);

                tempCell1.HasImage = true;
                if (File.Exists(filename))
                {
                    if (ext == ".bmp" || ext == ".jpg" || ext == ".pdf")
                    {
                        tempCell1.ImageSet.Add(new ViewModels.ImageData() { displayImage = filename, NeedsDownload = false, fileReferenceDB = fileReferenceDB2 });
                    }
                    else
                    {
                        tempCell1.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB2 });
                    }
                }
                else
                {
                    tempCell1.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB2 });
                }
            }
            this.ZoneDetails.Add(tempCell1);

            // Third zone pair, tag Zone3, index 2, built the same way.
            ViewModels.ObservationDetails tempCell2 = new ViewModels.ObservationDetails();
            tempCell2.Label = "Zone 5-6";
            tempCell2.Tag = "Zone3";
            tempCell2.TakePicturePrompt = "Take Zone 5-6 Picture";
            tempCell2.AttachPicturePrompt = "Attach Zone 5-6 Picture";
            tempCell2.ObservationCount = psoObj.plantStandObservationDB.plantStandCountsZone3;
            tempCell2.OnObservationCountChanged += CalculateAvgFromCounts;
            FileReferenceDB fileReferenceDB3 = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone3);
            if (fileReferenceDB3 != null && fileReferenceDB3.fileReferenceID != Guid.Empty.ToString())
            {
                String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB3);
                String ext = System.IO.Path.GetExtension(filename);

                tempCell2.HasImage = true;
                if (File.Exists(filename))
                {
                    if (ext == ".bmp" || ext == ".jpg" || ext == ".pdf")
                    {
                        tempCell2.ImageSet.Add(new ViewModels.ImageData() { displayImage = filename, NeedsDownload = false, fileReferenceDB = fileReferenceDB3 });
                    }
                    else
                    {
                        tempCell2.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB3 });
                    }
                }
                else
                {
                    tempCell2.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB3 });
                }
            }
            this.ZoneDetails.Add(tempCell2);

            // Fourth zone pair, tag Zone4, index 3, built the same way.
            ViewModels.ObservationDetails tempCell3 = new ViewModels.ObservationDetails();
            tempCell3.Label = "Zone 7-8";
            tempCell3.Tag = "Zone4";
            tempCell3.TakePicturePrompt = "Take Zone 7-8 Picture";
            tempCell3.AttachPicturePrompt = "Attach Zone 7-8 Picture";
            tempCell3.ObservationCount = psoObj.plantStandObservationDB.plantStandCountsZone4;
            tempCell3.OnObservationCountChanged += CalculateAvgFromCounts;
            FileReferenceDB fileReferenceDB4 = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone4);
            if (fileReferenceDB4 != null && fileReferenceDB4.fileReferenceID != Guid.Empty.ToString())
            {
                String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB4);
                String ext = System.IO.Path.GetExtension(filename);
                tempCell3.HasImage = true;
                if (File.Exists(filename))
                {
                    if (ext == ".bmp" || ext == ".jpg" || ext == ".pdf")
                    {
                        tempCell3.ImageSet.Add(new ViewModels.ImageData() { displayImage = filename, NeedsDownload = false, fileReferenceDB = fileReferenceDB4 });
                    }
                    else
                    {
                        tempCell3.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB4 });
                    }
                }
                else
                {
                    tempCell3.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB4 });
                    
                }
            }
            this.ZoneDetails.Add(tempCell3);

            // Fifth zone pair, tag Zone5, index 4; CalculateFieldAverage and SetPlantStandValues
            // read five cells, so this one must always be added.
            ViewModels.ObservationDetails tempCell4 = new ViewModels.ObservationDetails();
            tempCell4.Label = "Zone 9-10";
            tempCell4.Tag = "Zone5";
            tempCell4.TakePicturePrompt = "Take Zone 9-10 Picture";
            tempCell4.AttachPicturePrompt = "Attach Zone 9-10 Picture";
            tempCell4.ObservationCount = psoObj.plantStandObservationDB.plantStandCountsZone5;
            tempCell4.OnObservationCountChanged += CalculateAvgFromCounts;
            FileReferenceDB fileReferenceDB5 = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone5);
            if (fileReferenceDB5 != null && fileReferenceDB5.fileReferenceID != Guid.Empty.ToString())
            {
                String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB5);
                String ext = System.IO.Path.GetExtension(filename);
                tempCell4.HasImage = true;
                if (File.Exists(filename))
                {
                    if (ext == ".bmp" || ext == ".jpg" || ext == ".pdf")
                    {
                        tempCell4.ImageSet.Add(new ViewModels.ImageData() { displayImage = filename, NeedsDownload = false, fileReferenceDB = fileReferenceDB5 });
                    }
                    else
                    {
                        tempCell4.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB5 });
                    }
                }
                else
                {
                    tempCell4.ImageSet.Add(new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDB5 });
                }
            }
            this.ZoneDetails.Add(tempCell4);

            // The general field picture follows the same rules as the zone pictures but is kept in
            // GeneralFieldImage instead of a zone cell.
            FileReferenceDB fileReferenceDBGeneralField = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDField);
            if (fileReferenceDBGeneralField != null && fileReferenceDBGeneralField.fileReferenceID != Guid.Empty.ToString())
            {
                HasGeneralFieldImage = true;
                String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDBGeneralField);
                String ext = System.IO.Path.GetExtension(filename);
                if (File.Exists(filename))
                {
                    if (ext == ".bmp" || ext == ".jpg" || ext == ".pdf")
                    {
                        GeneralFieldImage = new ViewModels.ImageData() { displayImage = filename, NeedsDownload = false, fileReferenceDB = fileReferenceDBGeneralField };
                    }
                    else
                    {
                        GeneralFieldImage = new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDBGeneralField };
                    }
                }
                else
                {
                    GeneralFieldImage = new ViewModels.ImageData() { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileReferenceDBGeneralField };
                }
            }
            else
            {
                HasGeneralFieldImage = false;
            }

            // Going through the Note setter writes the same text back into the record's notes.
            this.Note = psoObj.plantStandObservationDB.notes;

            // Recomputes the overall average from the Value shown on each new cell.
            this.CalculateFieldAverage();
        }


        /// <summary>
        /// Every command property builds a new Command on each read. This one passes the shared
        /// psoObj and the IsAdministrator flag to the crop planting selection screen.
        /// </summary>
        public ICommand SelectFieldCropButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    this.navigationState.navigationCoordinator.DisplaySelectPlantStandCropPlantingsScreen(psoObj, this.IsAdministrator);
                });
            }
        }
        /// <summary>
        /// Collects every variety of every crop planting the field has for the current calendar
        /// year (DateTime.Now.Year), in the order the managers return them; the list is empty when
        /// there are none.
        /// </summary>
        private List<CropPlantingVarietyDB> GetCropPlantingVarietiesForField(FieldDB fieldDB)
        {
            List<CropPlantingVarietyDB> cropVars = new List<CropPlantingVarietyDB>();
            foreach (CropPlantingDB cpDB in FieldDB_Manager.CropPlantingsForCropYear(fieldDB, DateTime.Now.Year).ToList())
            {
                foreach (CropPlantingVarietyDB cpvDB in CropPlantingDB_Manager.CropPlantingVarieties(cpDB))
                {
                    cropVars.Add(cpvDB);
                }
            }
            return cropVars;
        }

        /// <summary>
        /// Keeps the record's stored date in ticks in step with the date shown on screen.
        /// </summary>
        private void ObservationDateChanged(DateTime newDate)
        {
            psoObj.plantStandObservationDB.observationDateTicks = newDate.Ticks;
        }
        /// <summary>
        /// The chosen unit is copied into the record before the count options screen opens with
        /// psoObj.
        /// </summary>
        public ICommand plantStandOptionsButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    psoObj.plantStandObservationDB.plantStandUnit = this.PlantStandObservationUnit;
                    DateTime observationDateTime = new DateTime(psoObj.plantStandObservationDB.observationDateTicks);
                    this.navigationState.navigationCoordinator.DisplayPlantStandObservationCountOptionsScreen(psoObj);
                });
            }
        }
        /// <summary>
        /// The command parameter is the tag of the target: Zone1 to Zone5 or field.
        /// SetPlantStandValues runs first because RefreshData below replaces the zone cells, and
        /// the values shown in the old cells would otherwise not reach the record.
        /// </summary>
        public ICommand TakePictureButtonPressed
        {
            get
            {
                return new Command<object>(async (object tag) =>
                { 
                    SetPlantStandValues();
                    string zoneForPicture = tag.ToString();
                    try
                    {
                        FileReferenceData photoData = await this.TakePhoto( true);
                        // The location is fetched before photoData is checked; if this call
                        // throws, the catch block runs and the new photo is not passed to
                        // ImagePickerDone.
                        Location imageLocation = await Geolocation.GetLocationAsync();
                        GPSLocationDB gPSLocationDB = new GPSLocationDB();
                        gPSLocationDB.latitude = imageLocation.Latitude;
                        gPSLocationDB.longitude = imageLocation.Longitude;

                        if (photoData != null)
                        {
                            // The picture is stored in its slot first, then RefreshData rebuilds
                            // every cell so the display follows the same file and extension rules
                            // as on load.
                            ImagePickerDone(photoData, zoneForPicture);
                            RefreshData();
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("CapturePhotoAsync THREW: " + ex.Message);
                    }
                });
            }
        }
        public ICommand AttachPictureButtonPressed
        {
            get
            {
                // Follows the same steps as TakePictureButtonPressed, without the location lookup
                // or the try block.
                return new Command<object>(async (object tag) =>
                {
                    SetPlantStandValues();
                    string zoneForPicture = tag.ToString();
                    FileReferenceData photoData = await this.AttachPicture(!keepOriginalPictureSizes);
                    if (photoData != null)
                    {
                        ImagePickerDone(photoData, zoneForPicture);
                        RefreshData();
                    }
                });
            }
        }
        /// <summary>
        /// Stores the new file reference ID in the slot named by zoneForPicture and updates the
        /// matching display. Zone1 to Zone5 map to ZoneDetails rows 0 to 4; field updates
        /// GeneralFieldImage directly and leaves fileReferenceDB null so the zone block below is
        /// skipped; any other tag changes nothing.
        /// </summary>
        public void ImagePickerDone(FileReferenceData photoData, string zoneForPicture)
        {
            FileReferenceDB fileReferenceDB = null;
            int listRow = -1;
            if (zoneForPicture.Equals("Zone1"))
            {
                psoObj.plantStandObservationDB.fileReferenceIDZone1 = photoData.fileReferenceID.ToString();
                fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone1);
                listRow = 0;
            }
            else if (zoneForPicture.Equals("Zone2"))
            {
                psoObj.plantStandObservationDB.fileReferenceIDZone2 = photoData.fileReferenceID.ToString();
                fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone2);
                listRow = 1;
            }
            else if (zoneForPicture.Equals("Zone3"))
            {
                psoObj.plantStandObservationDB.fileReferenceIDZone3 = photoData.fileReferenceID.ToString();
                fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone3);
                listRow = 2;
            }
            else if (zoneForPicture.Equals("Zone4"))
            {
                psoObj.plantStandObservationDB.fileReferenceIDZone4 = photoData.fileReferenceID.ToString();
                fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone4);
                listRow = 3;
            }
            else if (zoneForPicture.Equals("Zone5"))
            {
                psoObj.plantStandObservationDB.fileReferenceIDZone5 = photoData.fileReferenceID.ToString();
                fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone5);
                listRow = 4;
            }
            else if (zoneForPicture.Equals("field"))
            {
                psoObj.plantStandObservationDB.fileReferenceIDField = photoData.fileReferenceID.ToString();
                FileReferenceDB fileReferenceDBGeneralField = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDField);
                HasGeneralFieldImage = true;
                GeneralFieldImage = new ViewModels.ImageData() { displayImage = FileReferenceDB_Manager.LocalFileName(fileReferenceDBGeneralField), NeedsDownload = false, fileReferenceDB = fileReferenceDBGeneralField };

            }
            // Replaces that row's images. Unlike RefreshData this adds no placeholder when the
            // file is missing or has another extension, leaving HasImage true with an empty
            // ImageSet until the next RefreshData, which both picture commands call straight
            // afterwards.
            if (fileReferenceDB != null)
            {
                String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB);
                String ext = System.IO.Path.GetExtension(filename);
                ZoneDetails[listRow].ImageSet.Clear();
                ZoneDetails[listRow].HasImage = true;
                if (File.Exists(filename))
                {
                    if (ext == ".bmp" || ext == ".jpg" || ext == ".pdf")
                    {
                        ZoneDetails[listRow].ImageSet.Add(new ViewModels.ImageData() { displayImage = filename, NeedsDownload = false, fileReferenceDB = fileReferenceDB });
                    }
                }
            }
        }
        /// <summary>
        /// Tapping a picture that still needs downloading starts a download of every missing
        /// picture on the observation, not just this one. A local picture opens in the image screen
        /// only for .bmp and .jpg; a .pdf is not opened here.
        /// </summary>
        public ICommand onImagePressed
        {
            get
            {
                return new Command<object>((object Tag) =>
                {
                    ViewModels.ImageData imageData = Tag as ViewModels.ImageData;
                    if (imageData != null)
                    {
                        FileReferenceDB fileReferenceDB = imageData.fileReferenceDB;
                        if (imageData.NeedsDownload)
                        {
                            DownloadAllImages();
                        }
                        else
                        {

                            String filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB);
                            String ext = System.IO.Path.GetExtension(filename);
                            if (ext == ".bmp" || ext == ".jpg")
                            {
                                this.navigationState.navigationCoordinator.DisplayImageScreen(filename, "Image");
                            }

                        }
                    }
                });
            }
        }

        /// <summary>
        /// Checks all six picture slots, skipping blank IDs and the empty GUID, and queues only
        /// references whose haveFile flag is false, each with a label for the download screen. The
        /// download screen opens only when at least one file is queued.
        /// </summary>
        private void DownloadAllImages()
        {
            List<FileDownload_FileReferenceDB> fileReferencesToDownload = new List<FileDownload_FileReferenceDB>();
            if (!String.IsNullOrEmpty(psoObj.plantStandObservationDB.fileReferenceIDZone1) && !psoObj.plantStandObservationDB.fileReferenceIDZone1.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone1);
                if (!fileReferenceDB.haveFile)
                {
                    fileReferencesToDownload.Add(new FileDownload_FileReferenceDB(fileReferenceDB,"Zone 1 Image"));
                }
            }
            if (!String.IsNullOrEmpty(psoObj.plantStandObservationDB.fileReferenceIDZone2) && !psoObj.plantStandObservationDB.fileReferenceIDZone2.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone2);
                if (!fileReferenceDB.haveFile)
                {
                    fileReferencesToDownload.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone 2 Image"));
                }
            }
            if (!String.IsNullOrEmpty(psoObj.plantStandObservationDB.fileReferenceIDZone3) && !psoObj.plantStandObservationDB.fileReferenceIDZone3.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone3);
                if (!fileReferenceDB.haveFile)
                {
                    fileReferencesToDownload.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone 3 Image"));
                }
            }
            if (!String.IsNullOrEmpty(psoObj.plantStandObservationDB.fileReferenceIDZone4) && !psoObj.plantStandObservationDB.fileReferenceIDZone4.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone4);
                if (!fileReferenceDB.haveFile)
                {
                    fileReferencesToDownload.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone 4 Image"));
                }
            }
            if (!String.IsNullOrEmpty(psoObj.plantStandObservationDB.fileReferenceIDZone5) && !psoObj.plantStandObservationDB.fileReferenceIDZone5.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDZone5);
                if (!fileReferenceDB.haveFile)
                {
                    fileReferencesToDownload.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone 5 Image"));
                }
            }
            if (!String.IsNullOrEmpty(psoObj.plantStandObservationDB.fileReferenceIDField) && !psoObj.plantStandObservationDB.fileReferenceIDField.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(psoObj.plantStandObservationDB.fileReferenceIDField);
                if (!fileReferenceDB.haveFile)
                {
                    fileReferencesToDownload.Add(new FileDownload_FileReferenceDB(fileReferenceDB,"Field Image"));
                }
            }
            if (fileReferencesToDownload.Count > 0)
            {
                this.navigationState.navigationCoordinator.DisplayFileDownloadScreen(fileReferencesToDownload);
            }
        }
        /// <summary>
        /// The parameter is either a zone cell or the general field ImageData. For a zone cell the
        /// reference ID of its first image is read before the confirmation dialog, and the callback
        /// removes that ID once the user confirms. In add mode the cell is cleared in place; in
        /// edit mode the screen is also rebuilt.
        /// </summary>
        public ICommand onDeleteImagePressed
        {
            get
            {
                return new Command<object>((object Tag) =>
                {
                    ViewModels.ObservationDetails theData = Tag as ViewModels.ObservationDetails;
                    if (theData != null)
                    {
                        FileReferenceDB fileReferenceDB = theData.ImageSet[0].fileReferenceDB;
                        String fileReferenceID = fileReferenceDB.fileReferenceID;
                        this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this Picture", "Don't Remove it", "Remove it",
                            null,
                            delegate ()
                            {
                                if (_isAdd)
                                {                                    
                                    if (RemovePicture(fileReferenceID))
                                    {
                                        theData.HasImage = false;
                                        theData.ImageSet[0].displayImage = null;
                                        theData.ImageSet[0].fileReferenceDB = null;
                                        theData.ImageSet[0].NeedsDownload = false;
                                    }
                                }
                                else
                                {
                                    if(RemovePicture(fileReferenceID))
                                    {
                                        theData.HasImage = false;
                                        theData.ImageSet[0].displayImage = null;
                                        theData.ImageSet[0].fileReferenceDB = null;
                                        theData.ImageSet[0].NeedsDownload = false;
                                        this.RefreshData();
                                    }                                    
                                }
                            });
                    }
                    else
                    {
                        // The general field picture is removed without a confirmation dialog, and
                        // RefreshData then rebuilds the screen from the record.
                        ViewModels.ImageData imageData = Tag as ViewModels.ImageData;
                        if(imageData != null)
                        {
                            if(RemovePicture(imageData.fileReferenceDB.fileReferenceID))
                            {
                                GeneralFieldImage.NeedsDownload = false;
                                GeneralFieldImage.displayImage = null;
                                GeneralFieldImage.fileReferenceDB = null;
                                RefreshData();
                            }

                        }
                    }
                });
            }
        }
        /// <summary>
        /// Searches zone slots 1 to 5 and then the field slot, clears the first slot holding the ID
        /// to the empty GUID string and returns true; it returns false when nothing matches or the
        /// record is null. Only the record in memory changes here; it is written to the database by
        /// AcceptButtonPressed.
        /// </summary>
        private bool RemovePicture(String removeFileReferenceID)
        {
            bool foundID = false;
            if (psoObj.plantStandObservationDB != null)
            {
                if (psoObj.plantStandObservationDB.fileReferenceIDZone1.Equals(removeFileReferenceID))
                {
                    psoObj.plantStandObservationDB.fileReferenceIDZone1 = Guid.Empty.ToString();
                    foundID = true;
                }
                else if (psoObj.plantStandObservationDB.fileReferenceIDZone2.Equals(removeFileReferenceID))
                {
                    psoObj.plantStandObservationDB.fileReferenceIDZone2 = Guid.Empty.ToString();
                    foundID = true;
                }
                else if (psoObj.plantStandObservationDB.fileReferenceIDZone3.Equals(removeFileReferenceID))
                {
                    psoObj.plantStandObservationDB.fileReferenceIDZone3 = Guid.Empty.ToString();
                    foundID = true;
                }
                else if (psoObj.plantStandObservationDB.fileReferenceIDZone4.Equals(removeFileReferenceID))
                {
                    psoObj.plantStandObservationDB.fileReferenceIDZone4 = Guid.Empty.ToString();
                    foundID = true;
                }
                else if (psoObj.plantStandObservationDB.fileReferenceIDZone5.Equals(removeFileReferenceID))
                {
                    psoObj.plantStandObservationDB.fileReferenceIDZone5 = Guid.Empty.ToString();
                    foundID = true;
                }
                else if (psoObj.plantStandObservationDB.fileReferenceIDField.Equals(removeFileReferenceID))
                {
                    psoObj.plantStandObservationDB.fileReferenceIDField = Guid.Empty.ToString();
                    foundID = true;
                }
            }
            return foundID;
        }
        /// <summary>
        /// Asks for confirmation only when ChangesExist reports edits to psoObj; the affirmative
        /// button goes home, and the negative button has a null callback.
        /// </summary>
        public void HomeButtonPressed()
        {
            if (PlantStandObservationObject_Manager.ChangesExist(psoObj))
            {
                this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving?", "Don't Go Home", "Go Home",
                null,
                delegate ()
                {
                    this.navigationState.navigationCoordinator.Home();
                });
            }
            else
            {
                this.navigationState.navigationCoordinator.Home();
            }
        }
        /// <summary>
        /// Same rule as HomeButtonPressed, but it navigates back instead of home.
        /// </summary>
        public void BackButtonPressed()
        {
            if (PlantStandObservationObject_Manager.ChangesExist(psoObj))
            {
                this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back",
                null,
                delegate ()
                {
                    this.navigationState.navigationCoordinator.Back();
                });
            }
            else
            {
                this.navigationState.navigationCoordinator.Back();
            }
        }

        /// <summary>
        /// Goes back at once, without the unsaved-changes check that BackButtonPressed makes.
        /// </summary>
        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    this.navigationState.navigationCoordinator.Back();
                });
            }
        }
        /// <summary>
        /// The record is deleted only from the affirmative callback of the confirmation message.
        /// </summary>
        public ICommand DeleteButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    string title = "Warning";
                    string message = "Are you sure you want to remove this Plant Stand Observation?";
                    string negativeButton = "Don't Remove it";
                    string affirmativeButton = "Remove it";
                    this.navigationState.navigationCoordinator.DisplayMessage(title, message, negativeButton, affirmativeButton,
                    null,
                    delegate ()
                    {
                        DeletePlantStandObservation();
                    });
                });
            }
        }
        /// <summary>
        /// Deletes the record through the database on Global.navigationState rather than this
        /// instance's navigationState, then removes pages with a count of 2.
        /// </summary>
        private async void DeletePlantStandObservation()
        {
            PlantStandObservationDB_Manager.Delete(psoObj.plantStandObservationDB, Global.navigationState.userDatabase);
            await this.navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
        }
        /// <summary>
        /// Called from the Note setter, so the record's notes follow each change of the text.
        /// </summary>
        private void UpdateNoteFromScreen(String noteText)
        {
            psoObj.plantStandObservationDB.notes = noteText;
        }

        /// <summary>
        /// Saving is refused until psoObj has a field with a non-empty name; the check looks only
        /// at the field. Before saving, the unit, the five zone values from the cells and the note
        /// are copied into the record, which is then saved to the user database before the screen
        /// goes back.
        /// </summary>
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    if (psoObj.fieldDB == null || String.IsNullOrEmpty(psoObj.fieldDB.fieldName))
                    {
                        this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select a Field and Crop prior to saving this record.", "Ok", "");
                    }
                    else
                    {
                        psoObj.plantStandObservationDB.plantStandUnit = this.PlantStandObservationUnit;
                        this.SetPlantStandValues();
                        psoObj.plantStandObservationDB.notes = this.Note;
                        PlantStandObservationDB_Manager.Save(psoObj.plantStandObservationDB, navigationState.userDatabase);
                        this.navigationState.navigationCoordinator.Back();
                    }
                });
            }
        }


        /// <summary>
        /// Copies only the values shown in the cells into the record; the overall average itself is
        /// kept current by CalculateFieldAverage as counts change.
        /// </summary>
        public ICommand CalculateAvgButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    this.SetPlantStandValues();
                });
            }
        }

        /// <summary>
        /// Recomputes every zone under the new unit, since the densities differ by the factor 43560
        /// between plants/ft2 and plants/acre. With an empty ZoneDetails, as at the top of
        /// RefreshData, only the unit is stored.
        /// </summary>
        private void PlantStandCalculationChanged(String value)
        {
            PlantStandObservationUnit = value;
            if (ZoneDetails.Count > 0)
            {
                this.CalculateAvgFromCounts("Zone1", "");
                this.CalculateAvgFromCounts("Zone2", "");
                this.CalculateAvgFromCounts("Zone3", "");
                this.CalculateAvgFromCounts("Zone4", "");
                this.CalculateAvgFromCounts("Zone5", "");
            }
        }
        /// <summary>
        /// Returns false without changing anything when there are fewer than five cells. A cell
        /// whose Value is null counts as 0. With no usable area data the result is the plain mean
        /// of the five zones: values 2, 3, 4, 5 and 6 give 20 / 5 = 4.
        /// </summary>
        private bool CalculateFieldAverage()
        {
            bool calcChanged = false;
            if (ZoneDetails.Count < 5)
            {
                return false;
            }

            double fieldAvg = 0;
            double zone1psAvgD = (ZoneDetails[0].Value == null) ? 0 : double.Parse(ZoneDetails[0].Value, CultureInfo.InvariantCulture);
            double zone2psAvgD = (ZoneDetails[1].Value == null) ? 0 : double.Parse(ZoneDetails[1].Value, CultureInfo.InvariantCulture);
            double zone3psAvgD = (ZoneDetails[2].Value == null) ? 0 : double.Parse(ZoneDetails[2].Value, CultureInfo.InvariantCulture);
            double zone4psAvgD = (ZoneDetails[3].Value == null) ? 0 : double.Parse(ZoneDetails[3].Value, CultureInfo.InvariantCulture);
            double zone5psAvgD = (ZoneDetails[4].Value == null) ? 0 : double.Parse(ZoneDetails[4].Value, CultureInfo.InvariantCulture);
            fieldAvg = (zone1psAvgD + zone2psAvgD + zone3psAvgD + zone4psAvgD + zone5psAvgD) / 5;

            FieldDB fieldDB = PlantStandObservationDB_Manager.getField(psoObj.plantStandObservationDB);
            if (fieldDB != null)
            {
                FieldVRDefaultsDB fieldDefault = FieldVRDefaultsDB_Manager.getFieldVRDefault(fieldDB.fieldID);
                if (fieldDefault != null)
                {
                    IVariableRatePrescription_Data data = FieldVRDefaultsDB_Manager.GetPrescriptionData(fieldDefault);
                    if (data is VariableRatePrescription_Data_V1)
                    {
                        VariableRatePrescription_Data_V1 vr1 = (VariableRatePrescription_Data_V1)data;
                        // Each cell's area is the sum of two consecutive entries of the ten
                        // variable-rate zones, matching the Zone 1-2 to Zone 9-10 labels given to
                        // the cells in RefreshData.
                        double zone1Area = vr1.ZoneAcres[0] + vr1.ZoneAcres[1];
                        double zone2Area = vr1.ZoneAcres[2] + vr1.ZoneAcres[3];
                        double zone3Area = vr1.ZoneAcres[4] + vr1.ZoneAcres[5];
                        double zone4Area = vr1.ZoneAcres[6] + vr1.ZoneAcres[7];
                        double zone5Area = vr1.ZoneAcres[8] + vr1.ZoneAcres[9];
                        double fieldArea = zone1Area + zone2Area + zone3Area + zone4Area + zone5Area;

                        // Weighting is used only when all five areas are non-zero. Example: values
                        // 2, 3, 4, 5, 6 with areas 10, 20, 30, 20, 20 give (20 + 60 + 120 + 100 +
                        // 120) / 100 = 4.2 instead of the plain 4.
                        if (zone1Area != 0 && zone2Area != 0 && zone3Area != 0 && zone4Area != 0 && zone5Area != 0 && fieldArea != 0)
                        {
                            fieldAvg = ((zone1psAvgD * zone1Area) + (zone2psAvgD * zone2Area) + (zone3psAvgD * zone3Area) + (zone4psAvgD * zone4Area) + (zone5psAvgD * zone5Area)) / fieldArea;
                        }
                    }
                }
            }
            fieldAvg.ToString("0.#", CultureInfo.InvariantCulture);
            // An exact comparison of doubles; the property and the record change, and true is
            // returned, only when the new figure differs from the current one.
            if (PlantStandAverage != fieldAvg)
            {
                calcChanged = true;
                this.PlantStandAverage = fieldAvg;
                psoObj.plantStandObservationDB.plantStandAvg = fieldAvg;
            }
            return calcChanged;

        }
        /// <summary>
        /// The first parameter carries the zone tag, Zone1 to Zone5, and picks the cell index 0 to
        /// 4. The raw count string is always stored in the record, while the computed density is
        /// stored only when it is non-zero.
        /// </summary>
        private void CalculateAvgFromCounts(string text, string tag)
        {
            if (text == "Zone1")
            {
                String psValues = ZoneDetails[0].ObservationCount;
                psoObj.plantStandObservationDB.plantStandCountsZone1 = psValues;
                double psValuesCalcD = RecalculatePlantStandZoneAvg(psValues);
                // A zero result, from empty counts, a zero or non-inch spacing or count length,
                // leaves the previous zone figure, the cell's Value and the field average as they
                // were.
                if (psValuesCalcD != 0)
                {
                    psoObj.plantStandObservationDB.plantStandZone1 = psValuesCalcD;
                    ZoneDetails[0].Value = psValuesCalcD.ToString("0.#", CultureInfo.InvariantCulture);
                    this.CalculateFieldAverage();
                }
            }
            else if (text == "Zone2")
            {
                String psValues = ZoneDetails[1].ObservationCount;
                psoObj.plantStandObservationDB.plantStandCountsZone2 = psValues;
                double psValuesCalcD = RecalculatePlantStandZoneAvg(psValues);
                if (psValuesCalcD != 0)
                {
                    psoObj.plantStandObservationDB.plantStandZone2 = psValuesCalcD;
                    ZoneDetails[1].Value = psValuesCalcD.ToString("0.#", CultureInfo.InvariantCulture);
                    this.CalculateFieldAverage();
                }
            }
            else if (text == "Zone3")
            {
                String psValues = ZoneDetails[2].ObservationCount;
                psoObj.plantStandObservationDB.plantStandCountsZone3 = psValues;
                double psValuesCalcD = RecalculatePlantStandZoneAvg(psValues);
                if (psValuesCalcD != 0)
                {
                    psoObj.plantStandObservationDB.plantStandZone3 = psValuesCalcD;
                    ZoneDetails[2].Value = psValuesCalcD.ToString("0.#", CultureInfo.InvariantCulture);
                    this.CalculateFieldAverage();
                }
            }
            else if (text == "Zone4")
            {
                String psValues = ZoneDetails[3].ObservationCount;
                psoObj.plantStandObservationDB.plantStandCountsZone4 = psValues;
                double psValuesCalcD = RecalculatePlantStandZoneAvg(psValues);
                if (psValuesCalcD != 0)
                {
                    psoObj.plantStandObservationDB.plantStandZone4 = psValuesCalcD;
                    ZoneDetails[3].Value = psValuesCalcD.ToString("0.#", CultureInfo.InvariantCulture);
                    this.CalculateFieldAverage();
                }
            }
            else if (text == "Zone5")
            {
                String psValues = ZoneDetails[4].ObservationCount;
                psoObj.plantStandObservationDB.plantStandCountsZone5 = psValues;
                double psValuesCalcD = RecalculatePlantStandZoneAvg(psValues);
                if (psValuesCalcD != 0)
                {
                    psoObj.plantStandObservationDB.plantStandZone5 = psValuesCalcD;
                    ZoneDetails[4].Value = psValuesCalcD.ToString("0.#", CultureInfo.InvariantCulture);
                    this.CalculateFieldAverage();
                }
            }
        }

        /// <summary>
        /// Converts the product of count length and row spacing, both in inches, into square feet.
        /// </summary>
        const double squareInchPerSquareFoot = 144;


        /// <summary>
        /// Counts are comma-separated plant counts for one zone. Example: "10,12,14" with a 24 inch
        /// count length and 30 inch row spacing averages 12, and 12 × 144 / (24 × 30) = 2.4
        /// plants/ft2, or 104,544 plants/acre. Both units must be exactly "inches" and both lengths
        /// non-zero, otherwise the result is 0; entries that fail to parse are left out of both the
        /// total and the count.
        /// </summary>
        private double RecalculatePlantStandZoneAvg(String plantStandCountsZone)
        {
            double calcResult = 0;

            if (CountLengthValue != 0 &&
                CountLengthUnit == "inches" &&
                RowSpacingValue != 0 &&
                RowSpacingUnit == "inches" &&
                InputValidationHelper.IsListOfNumbers(plantStandCountsZone) &&
                plantStandCountsZone != "")
            {
                String[] dataValues = plantStandCountsZone.Split(',');
                double total = 0;
                double total_count = 0;
                foreach (String dataValue in dataValues)
                {
                    double temp = 0;
                    if (double.TryParse(dataValue, NumberStyles.Any, CultureInfo.InvariantCulture, out temp))
                    {
                        total += temp;
                        total_count++;
                    }
                }
                double avgPlantCount = total / total_count;
                if (avgPlantCount != 0)
                {
                    calcResult = avgPlantCount * (squareInchPerSquareFoot) / (CountLengthValue * RowSpacingValue);
                }
            }

            // The acre conversion is applied after the density step, so a zero result stays zero
            // in either unit.
            if (PlantStandObservationUnit == PLANTS_PER_ACRE)
            {
                calcResult = calcResult * PLANTS_PER_ACRE_CONVERSION;
            }

            return calcResult;
        }

        /// <summary>
        /// Runs only on iOS. It uses the same simple or area-weighted mean as
        /// CalculateFieldAverage, but reads the zone figures from the record after
        /// SetPlantStandValues, looks up the field defaults by the record's fieldID, and always
        /// assigns the result instead of checking for a change.
        /// </summary>
        private void CalculateAvg(CRCell sender, object Tag)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.SetPlantStandValues();
                double temp = 0;
                double zone1psAvgD = psoObj.plantStandObservationDB.plantStandZone1;
                double zone2psAvgD = psoObj.plantStandObservationDB.plantStandZone2;
                double zone3psAvgD = psoObj.plantStandObservationDB.plantStandZone3;
                double zone4psAvgD = psoObj.plantStandObservationDB.plantStandZone4;
                double zone5psAvgD = psoObj.plantStandObservationDB.plantStandZone5;
                temp = (zone1psAvgD + zone2psAvgD + zone3psAvgD + zone4psAvgD + zone5psAvgD) / 5;
                FieldVRDefaultsDB fieldDefault = FieldVRDefaultsDB_Manager.getFieldVRDefault(psoObj.plantStandObservationDB.fieldID);
                if (fieldDefault != null)
                {
                    IVariableRatePrescription_Data data = FieldVRDefaultsDB_Manager.GetPrescriptionData(fieldDefault);
                    if (data is VariableRatePrescription_Data_V1)
                    {
                        VariableRatePrescription_Data_V1 vr1 = (VariableRatePrescription_Data_V1)data;
                        /* Plant Stand Value Calcs */
                        double zone1Area = vr1.ZoneAcres[0] + vr1.ZoneAcres[1];
                        double zone2Area = vr1.ZoneAcres[2] + vr1.ZoneAcres[3];
                        double zone3Area = vr1.ZoneAcres[4] + vr1.ZoneAcres[5];
                        double zone4Area = vr1.ZoneAcres[6] + vr1.ZoneAcres[7];
                        double zone5Area = vr1.ZoneAcres[8] + vr1.ZoneAcres[9];
                        double totalArea = zone1Area + zone2Area + zone3Area + zone4Area + zone5Area;

                        if (zone1Area != 0 && zone2Area != 0 && zone3Area != 0 && zone4Area != 0 && zone5Area != 0 && totalArea != 0)
                        {
                            temp = ((zone1psAvgD * zone1Area) + (zone2psAvgD * zone2Area) + (zone3psAvgD * zone3Area) + (zone4psAvgD * zone4Area) + (zone5psAvgD * zone5Area)) / totalArea;
                        }
                    }
                }
                this.PlantStandAverage = temp;
                psoObj.plantStandObservationDB.plantStandAvg = temp;
            }

        }
        /// <summary>
        /// Needs all five zone cells. A null or unparsable Value is stored as 0, so a zone with no
        /// computed figure contributes 0 to later averages.
        /// </summary>
        private void SetPlantStandValues()
        {
            double value;
            psoObj.plantStandObservationDB.plantStandZone1 = double.TryParse(ZoneDetails[0].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0;
            psoObj.plantStandObservationDB.plantStandZone2 = double.TryParse(ZoneDetails[1].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0;
            psoObj.plantStandObservationDB.plantStandZone3 = double.TryParse(ZoneDetails[2].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0;
            psoObj.plantStandObservationDB.plantStandZone4 = double.TryParse(ZoneDetails[3].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0;
            psoObj.plantStandObservationDB.plantStandZone5 = double.TryParse(ZoneDetails[4].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// Reloads the map file before showing it in the 2D viewer with the farm's UTM zone;
        /// nothing happens when no map was found for the field.
        /// </summary>
        public ICommand SybebexMapButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    var files = new List<GenericMap_FileSyncFile>();
                    if (this.sybebexMapKMZ != null)
                    {
                        await this.sybebexMapKMZ.Reload();
                        files.Add(new GenericMap_FileSyncFile(this.sybebexMapKMZ));
                    }
                    if (files.Count > 0)
                    {
                        await this.navigationState.navigationCoordinator.DisplayFileSyncFiles(files, GenericMap_ViewerType.Type2D, null, this.utmZone);
                    }
                });
            }
        }
        /// <summary>
        /// Looks only at files for this farm and field that are not marked deleted, keeps those
        /// whose name contains one of the keywords and ends in .kmz, records how many there are and
        /// keeps the first as the map to show.
        /// </summary>
        private void GetSybebexMapForField()
        {
            IFileSyncFileRepository fileSyncFileRepository = navigationState.DataContext.GetFileSyncFileRepository();
            // Without a field, numberOfZoneMaps and sybebexMapKMZ keep whatever an earlier call set.
            if(this.farm != null && this.FieldDB != null) { 
              
                List<IFileSyncFile> fileSyncFilesForFarmAndField = fileSyncFileRepository.GetFileSyncFilesForField(this.farm.FarmID,new Guid(this.FieldDB.fieldID))
                    .Where(fsf => fsf.Deleted == false)
                    .ToList();
                // The keywords are matched with Contains and ignoring case, so they may appear
                // anywhere in the file name: North Zone Map.kmz matches through Zone Map.
                string[] validWelsaRexEndsWith = { "ZoneMap", "Zone Map", "SYBEBEX MAP", "WelsaRex", "SybebexMap", "Sybebex" };

                List<IFileSyncFile> foundSybebexMapFiles = fileSyncFilesForFarmAndField.Where(fsf => validWelsaRexEndsWith.Any(sn => fsf.FileName.Contains(sn, StringComparison.OrdinalIgnoreCase))
                 && fsf.FileName.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase)).ToList();
                this.numberOfZoneMaps = foundSybebexMapFiles.Count;

                this.sybebexMapKMZ = foundSybebexMapFiles.Count == 0 ? null : foundSybebexMapFiles[0];
            }
        }
    }
}

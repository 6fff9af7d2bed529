/*
 * A view model for a screen that adds, edits or views one field observation: it holds a
 * WeedObservationObject with its WeedObservationDB row, turns it into bindable properties and cell
 * lists, and writes user edits back into that same object. The constructor picks add or edit mode
 * from the args, seeds or loads the object, then calls RefreshData. RefreshData runs again after
 * each detail, comment, crop stage and field screen closes, and rebuilds every list from the
 * object. Detail, crop stage and note cells carry their record in Tag, and the Edit and Delete
 * commands find the record type from that Tag with is or as checks. AcceptButtonPressed saves
 * through SaveChanges and announces the add or update through MessagingCenter, while Back and Home
 * ask first when ChangesExist reports pending edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using System.Net.Http;
using System.IO;
using System.Collections.ObjectModel;

using CyvaVan.Helper;

using RenraTec.Models.FileSync;

using BelroVan.ViewModels;


namespace BelroVan
{
    /// <summary>
    /// Binds one observation record to the screen. State lives in weedObservationObject, and the
    /// bindable properties below mirror parts of it. Only the CreatedDate and Notes setters write
    /// back into the model, so commands that change other fields must update both the model and the
    /// property.
    /// </summary>
    public class WeedObservation_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Built in the constructor from the navigation state. GetSybebexMapForField needs it
        /// together with _FieldDB, and its UTM zone feeds utmZone.
        /// </summary>
        RenraTec.Models.IFarm _farm;
        /// <summary>
        /// The farm's UTM zone number, passed to the 2D map viewer when a zone map KMZ is shown.
        /// </summary>
        Int32 utmZone;

        /// <summary>
        /// How many non-deleted KMZ zone map files matched on the last GetSybebexMapForField run;
        /// only the first of them is kept in sybebexMapKMZ.
        /// </summary>
        int numberOfZoneMaps;
        /// <summary>
        /// The first matching zone map file, or null when none matched. HasSybebexMap and
        /// SybebexMapButtonPressed read it.
        /// </summary>
        RenraTec.Models.FileSync.IFileSyncFile sybebexMapKMZ;


        /// <summary>
        /// The farm contact from the navigation state. Its farmContactID goes into newly seeded
        /// observation rows.
        /// </summary>
        FarmContactDB _FarmContactDB;
        public WeedObservationObject origWeedObservationObject;
        WeedObservationObject _weedObservationObject;
        /// <summary>
        /// The aggregate being edited: the observation row plus its field, GPS point, crop
        /// varieties, crop stages, detail lists and notes. The constructor replaces it in both
        /// branches, and every screen opened from here gets this same instance, which it changes in
        /// place before the callback refreshes.
        /// </summary>
        public WeedObservationObject weedObservationObject
        {
            get { return _weedObservationObject; }

            set
            {

                _weedObservationObject = value;

                OnPropertyChanged("weedObservationObject");

            }
        }

        /// <summary>
        /// The field used for the zone map lookup. It is set from args when adding, or from the
        /// loaded object when editing.
        /// </summary>
        FieldDB _FieldDB;
        public List<string> cropIDList = null;


        /// <summary>
        /// True when the args carried the empty GUID string as ID. It picks the screen title and
        /// which MessagingCenter message AcceptButtonPressed sends.
        /// </summary>
        public bool isAdd = false;
        /// <summary>
        /// Only the value "view" changes behaviour here, and it switches ScreenTitle to the view
        /// title.
        /// </summary>
        public string requestType = "";

        public bool newMapSelected = false;
        public bool newImageTaken = false;
        /// <summary>
        /// Gates the GPS display in RefreshData and the photo location lookup in ImagePickerDone.
        /// It starts false.
        /// </summary>
        bool LocationPermissionGranted = false;

        /// <summary>
        /// Defaults to the empty GUID string. The constructor replaces it with the device user's
        /// ID, which downloadAllFiles passes when it lists notes.
        /// </summary>
        public string _UserID = Guid.Empty.ToString();
        public string _FarmContactID = Guid.Empty.ToString();

        /// <summary>
        /// The constructor arguments. When they are null, the constructor skips both loading and
        /// RefreshData.
        /// </summary>
        WeedObservation_ViewModel_Args args;



        /// <summary>
        /// Each cell collection below is filled by RefreshData, which clears it in place instead of
        /// assigning a new instance. The bound list therefore stays the same object between
        /// refreshes.
        /// </summary>
        ObservableCollection<CRCell> _insectCells = new ObservableCollection<CRCell>();
        public ObservableCollection<CRCell> InsectCells
        {
            get { return _insectCells; }
            set
            {
                _insectCells = value;
                OnPropertyChanged("InsectCells");

            }
        }

        ObservableCollection<CRCell> _weedCells = new ObservableCollection<CRCell>();
        public ObservableCollection<CRCell> WeedCells
        {
            get { return _weedCells; }
            set
            {
                _weedCells = value;
                OnPropertyChanged("WeedCells");

            }
        }

        ObservableCollection<CRCell> _cropHealthCells = new ObservableCollection<CRCell>();
        public ObservableCollection<CRCell> CropHealthCells
        {
            get { return _cropHealthCells; }
            set
            {
                _cropHealthCells = value;

                OnPropertyChanged("CropHealthCells");

            }
        }

        ObservableCollection<CRCell> _diseaseCells = new ObservableCollection<CRCell>();
        public ObservableCollection<CRCell> DiseaseCells
        {
            get { return _diseaseCells; }
            set
            {
                _diseaseCells = value;

                OnPropertyChanged("DiseaseCells");

            }               
        }

        ObservableCollection<CRCell> _cropVarietyCells = new ObservableCollection<CRCell>();
        public ObservableCollection<CRCell> CropVarietyCells
        {
            get { return _cropVarietyCells; }
            set
            {
                _cropVarietyCells = value;

                OnPropertyChanged("CropVarietyCells");
            }
        }

        /// <summary>
        /// Text for the stored GPS point. RefreshData formats it with FormatCoordinates, while
        /// UseGPSLocationButtonPressed writes the raw latitude and longitude.
        /// </summary>
        String _gpsLocationString = null;
        public String GPSLocationString
        {
            get { return _gpsLocationString; }
            set
            {
                _gpsLocationString = value;

                OnPropertyChanged("GPSLocationString");

            }
        }


        String _observationDateHeading = null;
        public String ObservationDateHeading
        {
            get { return _observationDateHeading; }
            set
            {
                _observationDateHeading = value;

                OnPropertyChanged("ObservationDateHeading");

            }
        }

        bool _hasGPSLocation = false;
        public bool HasGPSLocation
        {
            get { return _hasGPSLocation; }
            set
            {
                _hasGPSLocation = value;

                OnPropertyChanged("HasGPSLocation");

            }
        }


        DateTime _createdDate;
        /// <summary>
        /// The date is shown in local time. Each set also stores the value as UTC in the model
        /// through CreatedDateChanged. Example: a stored 14:00 UTC in a UTC-6 zone is shown as
        /// 08:00 and written back as 14:00 UTC.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                _createdDate = value;

                // The write-through comes before the notification, so change handlers already see
                // the model updated.
                CreatedDateChanged(value);
                OnPropertyChanged("CreatedDate");
            }
        }

        String _createdBy;
        public String CreatedBy
        {
            get { return _createdBy; }
            set
            {
                _createdBy = value;

                OnPropertyChanged("CreatedBy");

            }
        }

        String _weedrating;
        /// <summary>
        /// WeedRating, ReportType and VolunteerRating only raise change notifications. Their picker
        /// callbacks write the model field themselves.
        /// </summary>
        public String WeedRating
        {
            get { return this._weedrating; }
            set
            {
                this._weedrating = value;

                OnPropertyChanged("WeedRating");
            }
        }

        String _reporttype;
        public String ReportType
        {
            get { return this._reporttype; }
            set
            {
                this._reporttype = value;

                OnPropertyChanged("ReportType");
            }
        }


        String _volunteerrating;
        public String VolunteerRating
        {
            get { return _volunteerrating; }
            set
            {
                _volunteerrating = value;

                OnPropertyChanged("VolunteerRating");
            }
        }

        String _notes;
        /// <summary>
        /// The bound notes text. Every set is copied into weedObservation.notes, including
        /// RefreshData's load from the model.
        /// </summary>
        public String Notes
        {
            get { return _notes; }
            set
            {
                _notes = value;
                notesTextChanged(value);
                OnPropertyChanged("Notes");
            }
        }

        CRCell _fieldAndCrop;
        /// <summary>
        /// The cell with the field name and land location, set by RefreshData when the object has a
        /// field.
        /// </summary>
        public CRCell FieldAndCrop
        {
            get { return _fieldAndCrop; }
            set
            {
                _fieldAndCrop = value;

                OnPropertyChanged("FieldAndCrop");
            }
        }

        bool _hasFieldAndCrop = false;
        public bool HasFieldAndCrop
        {
            get { return _hasFieldAndCrop; }
            set
            {
                _hasFieldAndCrop = value;
                OnPropertyChanged("HasFieldAndCrop");
            }
        }

        bool _hasMapImage = false;
        /// <summary>
        /// True once the observation has a field map file reference with a non-empty ID. It stays
        /// true even when the file is missing locally and MapImage shows a placeholder.
        /// </summary>
        public bool HasMapImage
        {
            get { return _hasMapImage; }
            set
            {
                _hasMapImage = value;
                OnPropertyChanged("HasMapImage");
            }
        }

        ImageData _mapImage;
        public ImageData MapImage
        {
            get { return _mapImage; }
            set
            {
                _mapImage = value;
                OnPropertyChanged("MapImage");
            }
        }

        /// <summary>
        /// Holds one cell per NoteObject, with its text and images. ImagePickerDone appends to it
        /// directly, and RefreshData rebuilds it.
        /// </summary>
        ObservableCollection<CommentImageCell> commentImageCells = new ObservableCollection<CommentImageCell>();
        public ObservableCollection<CommentImageCell> CommentImageCells
        {
            get { return commentImageCells; }
            set
            {
                commentImageCells = value;

                OnPropertyChanged("CommentImageCells");


            }
        }

        /// <summary>
        /// Holds one entry per crop variety of the observation. Each entry holds either an
        /// edit/delete cell for an existing crop stage or a link button to add one.
        /// </summary>
        ObservableCollection<CropStageInfo> _cropStageCells = new ObservableCollection<CropStageInfo>();
        public ObservableCollection<CropStageInfo> CropStageCells
        {
            get { return _cropStageCells; }
            set
            {
                _cropStageCells = value;
                OnPropertyChanged("CropStageCells");
            }
        }

        bool hasSybebexMap;
        /// <summary>
        /// True when GetSybebexMapForField found at least one zone map file; RefreshData sets it.
        /// </summary>
        public bool HasSybebexMap
        {
            get { return hasSybebexMap; }
            set
            {
                hasSybebexMap = value;

                OnPropertyChanged("HasSybebexMap");


            }
        }

        /// <summary>
        /// Sets up empty state, reads the user and farm contact IDs, and builds the farm and its
        /// UTM zone. It then seeds or loads the observation from args. An args ID equal to the
        /// empty GUID string means add; any other ID is loaded with getWeedObservation.
        /// </summary>
        public WeedObservation_ViewModel(NavigationState navigationState, WeedObservation_ViewModel_Args _args) : base(navigationState)
        {
            origWeedObservationObject = new WeedObservationObject();

            args = _args;

            HasGPSLocation = false;
            HasMapImage = false;

            weedObservationObject = new WeedObservationObject();


            InsectCells = new ObservableCollection<CRCell>();
            WeedCells = new ObservableCollection<CRCell>();
            CropHealthCells = new ObservableCollection<CRCell>();
            DiseaseCells = new ObservableCollection<CRCell>();
            CropVarietyCells = new ObservableCollection<CRCell>();

            CommentImageCells = new ObservableCollection<CommentImageCell>();

            CropStageCells = new ObservableCollection<CropStageInfo>();

            // The contact must be present here, because its farmContactID is read on the next
            // lines and again for new rows.
            _FarmContactDB = navigationState.theFarmContact;

            this._UserID = navigationState.ClientDeviceUserDB.userid.ToString();
            this._FarmContactID = _FarmContactDB.farmContactID;




            // A farm model built from the data context. Its FarmID is used when querying files for
            // the field.
            this._farm = new Farm(navigationState.DataContext, navigationState.theFarm);
            utmZone = RenraTec.Models.IFarm_Manager.UtmZoneInt(_farm);

            if (args != null)
            {

                // Add mode: a new row is seeded with the farm contact, the args crop planting and,
                // when one is given, the field.
                if (args.weedObservationID == Guid.Empty.ToString())
                {
                    isAdd = true;

                    weedObservationObject = new WeedObservationObject();

                    WeedObservationDB _weedObservationDB = new WeedObservationDB();
                    _weedObservationDB.farmContactID = _FarmContactDB.farmContactID;
                    _weedObservationDB.cropPlantingID = args.cropPlantingID;
                    // With a field, the crop planting is replaced by that of the first variety
                    // found for this calendar year. Example: plantings P1 with variety A and P2
                    // with variety B, returned in that order, give P1. With no varieties,
                    // args.cropPlantingID stays.
                    if (args.fieldDB != null)
                    {
                        _FieldDB = args.fieldDB;

                        _weedObservationDB.fieldID = args.fieldDB.fieldID;

                        weedObservationObject.field = args.fieldDB;

                        List<CropPlantingVarietyDB> cpvl = GetCropPlantingVarietiesForField(args.fieldDB);
                        if (cpvl.Count > 0)
                        {
                            _weedObservationDB.cropPlantingID = cpvl.ElementAt(0).cropPlantingID;
                        }
                    }

                    // The object is filled from the row before CreatedDate is assigned, since the
                    // CreatedDate setter writes into weedObservationObject.weedObservation.
                    WeedObservationObject_Manager.LoadFromWeedObservationDB(weedObservationObject, _weedObservationDB, true);

                    // RefreshData assigns CreatedDate again with ToLocalTime at the end of the
                    // constructor, which replaces this value.
                    CreatedDate = weedObservationObject.weedObservation.observationDate;
                }
                else
                {
                    isAdd = false;

                    weedObservationObject = new WeedObservationObject();

                    // Edit mode: the row is fetched by ID, and its loaded field becomes _FieldDB,
                    // which the zone map lookup needs.
                    WeedObservationDB _weedObservationDB = WeedObservationDB_Manager.getWeedObservation(args.weedObservationID);
                    WeedObservationObject_Manager.LoadFromWeedObservationDB(weedObservationObject, _weedObservationDB, false);

                    _FieldDB = weedObservationObject.field;
                }

                // Builds all cells once either branch is done. It runs only when args were given.
                RefreshData();
            }


        }


        /// <summary>
        /// Computed on every read and raises no change notification of its own. A change to
        /// requestType or isAdd after binding therefore shows only when the view reads it again.
        /// "view" wins over both add and edit.
        /// </summary>
        public String ScreenTitle
        {
            get
            {
                String screenTitle = "";

                if (requestType == "view")
                {
                    screenTitle = "View Observation";
                }
                else
                {
                    if (isAdd)
                    {
                        screenTitle = "Add Observation";
                    }
                    else
                    {
                        screenTitle = "Edit Observation";
                    }
                }

                return screenTitle;
            }
        }



        /// <summary>
        /// Flattens the crop planting varieties of every planting the field has in the current
        /// calendar year, keeping the managers' order. It returns an empty list when there are
        /// none.
        /// </summary>
        List<CropPlantingVarietyDB> GetCropPlantingVarietiesForField(FieldDB fieldDB)
        {

            List<CropPlantingVarietyDB> clsoestFields = new List<CropPlantingVarietyDB>();


            // DateTime.Now is local time, so around New Year the year used can differ from the UTC
            // year.
            foreach (CropPlantingDB cpdb in FieldDB_Manager.CropPlantingsForCropYear(fieldDB, DateTime.Now.Year).ToList())
            {
                foreach (CropPlantingVarietyDB cpv in CropPlantingDB_Manager.CropPlantingVarieties(cpdb))
                {
                    clsoestFields.Add(cpv);
                }
            }


            return clsoestFields;


        }

        /// <summary>
        /// Finds zone map KMZ files attached to the field. It needs both _farm and _FieldDB;
        /// otherwise the previous sybebexMapKMZ and count are kept.
        /// </summary>
        void GetSybebexMapForField()
        {

            // The repository is fetched before the null check, so it is requested even when no
            // lookup follows.
            IFileSyncFileRepository fileSyncFileRepository = navigationState.DataContext.GetFileSyncFileRepository();

            if (_farm != null && _FieldDB != null)
            {
                // Files marked Deleted are dropped. new Guid throws FormatException when fieldID
                // is not a GUID string, so _FieldDB must hold a valid ID here.
                List<RenraTec.Models.FileSync.IFileSyncFile> fieldFiles = fileSyncFileRepository.GetFileSyncFilesForField(_farm.FarmID, new Guid(_FieldDB.fieldID)).Where( fsf => !fsf.Deleted ).ToList();

                string[] validWelsaRexEndsWith = { "ZoneMap", "Zone Map", "SYBEBEX MAP", "WelsaRex", "SybebexMap", "Sybebex" };

                // A file matches when its name contains any marker above and ends in .kmz,
                // ignoring case for both. Example: "North_ZoneMap.KMZ" matches, while
                // "North_ZoneMap.kml" and "North.kmz" do not.
                List<RenraTec.Models.FileSync.IFileSyncFile> sybebexMapFiles = fieldFiles.Where(fsf => validWelsaRexEndsWith.Any(sn => fsf.FileName.Contains(sn, StringComparison.OrdinalIgnoreCase)) && fsf.FileName.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase)).ToList();


                // With three matches the count is 3, and only the first in repository order is
                // used for display.
                numberOfZoneMaps = sybebexMapFiles.Count;
                this.sybebexMapKMZ = sybebexMapFiles.Count == 0 ? null : sybebexMapFiles[0];
           
            }

        }


        /// <summary>
        /// Rebuilds every bindable property and cell list from weedObservationObject. It clears the
        /// lists first, so each edit callback can call it again without duplicating cells. It also
        /// repeats the zone map lookup for _FieldDB.
        /// </summary>
        public override void RefreshData()
        {

            InsectCells.Clear();
            WeedCells.Clear();
            CropHealthCells.Clear();
            DiseaseCells.Clear();
            CropVarietyCells.Clear();
            CommentImageCells.Clear();
            CropStageCells.Clear();


            GetSybebexMapForField();
            // Must follow GetSybebexMapForField, which sets sybebexMapKMZ.
            HasSybebexMap = sybebexMapKMZ != null;


            // The field may be null for a new row until the user picks one on the field and crop
            // screen.
            FieldDB theField = weedObservationObject.field;

            if (theField != null)
            {

                HasFieldAndCrop = true;

                CRCell_LabelAndValueTwoLine _field = new CRCell_LabelAndValueTwoLine();
                _field.label = theField.fieldName;
                _field.value = theField.landLocation;
                _cells.Add(_field);
                FieldAndCrop = _field;

                // Adds one read-only line per crop variety, showing its variety name.
                foreach (CropPlantingVarietyDB ent in weedObservationObject.cropPlantingVarietyList)
                {
                    CRCell_MultiLineTextView c = new CRCell_MultiLineTextView();
                    c.Text = ent.cropVarietyName;
                    CropVarietyCells.Add(c);
                }


            }
            else
            {
                HasFieldAndCrop = false;
            }

            WeedObservationDB theweedObservation = weedObservationObject.weedObservation;
            String theobservationDate = "OBSERVATION DATE";

            ObservationDateHeading = theobservationDate;

            // Converting to local time and assigning through the setter also rewrites the model
            // date as UTC.
            CreatedDate = theweedObservation.observationDate.ToLocalTime();

            // The creator text comes from the manager and is shown as is.
            string _createdBy = WeedObservationDB_Manager.getWeedObservationCreator(theweedObservation);

            CreatedBy = _createdBy;


            // The GPS display changes only when location permission is flagged. Otherwise
            // HasGPSLocation and the string keep their last values.
            if (LocationPermissionGranted)
            {
                if (weedObservationObject.gpsLocation != null)
                {
                    HasGPSLocation = true;
                    GPSLocationString = GPSLocationDB_Manager.FormatCoordinates(weedObservationObject.gpsLocation);
                }
                else
                {
                    HasGPSLocation = false;
                }

            }

            // Each variety gets exactly one CropStageInfo. A variety with a stored stage gets an
            // Edit/Delete cell tagged with that stage record, which the Edit and Delete crop stage
            // commands expect. A variety without one gets a link button tagged with the variety,
            // which AddWeedObservationCropStagePressed expects.
            List<WeedObservationCropStageDB> cropStages = weedObservationObject.weedObservationCropStageList;
            foreach (CropPlantingVarietyDB cpvdb in weedObservationObject.cropPlantingVarietyList)
            {

                CropStageInfo csi_ = new CropStageInfo();

                if ( cropStages.Any( t => t.cropPlantingVarietyID == cpvdb.cropPlantingVarietyID))
                {
                    // When several stage records share the variety ID, only the first one is
                    // shown.
                    WeedObservationCropStageDB wocs = cropStages.First(t => t.cropPlantingVarietyID == cpvdb.cropPlantingVarietyID);

                    CRCell_SingleLabelEditDeleteButton cell = new CRCell_SingleLabelEditDeleteButton();
                    cell.button1Text = "Edit";
                    cell.button2Text = "Delete";
                    // The label is the crop and variety text, a slash, then the stage, so a stage
                    // "Flowering" gives a label ending in " / Flowering".
                    cell.label = CropPlantingVarietyDB_Manager.CropAndVarietyString(cpvdb) + " / " + wocs.cropStage;
                    cell.Tag = wocs;

                    csi_.cropStage = cell;
                    csi_.hasCropStage = true;
                    CropStageCells.Add(csi_);
                }
                else
                {

                    CRCell_LinkButton cell = new CRCell_LinkButton();
                    cell.Text = "Select Crop Stage for " + CropPlantingVarietyDB_Manager.CropAndVarietyString(cpvdb);
                    cell.Tag = cpvdb;


                    csi_.csbtn = cell;
                    csi_.hasCropStage = false;

                    CropStageCells.Add(csi_);
                }

            }

            // These four values come straight from the row. Notes also writes its value back
            // through notesTextChanged.
            ReportType = theweedObservation.observationType;
            WeedRating = theweedObservation.severity;
            VolunteerRating = theweedObservation.fieldVolunteerRating;
            Notes = theweedObservation.notes;


            // Each weed detail becomes an Edit/Delete cell tagged with its record. Example: type
            // "Grass", name "Wild Oats", stage "2 Leaf", severity "Light" and distribution
            // "Patchy" give "Grass / Wild Oats: 2 Leaf Light Patchy".
            foreach (WeedObservationDetailDB wod in weedObservationObject.weedObservationDetailList)
            {
                CRCell_SingleLabelEditDeleteButton wodCell = new CRCell_SingleLabelEditDeleteButton();
                wodCell.button1Text = "Edit";
                wodCell.button2Text = "Delete";

                wodCell.label = wod.weedType + " / " + wod.weedName + ": " + wod.weedStage + " " + wod.severity + " " + wod.distribution;
                wodCell.Tag = wod;
                wodCell.ShowSeparator = true;
                WeedCells.Add(wodCell);
            }

            // Insect, crop health and disease details follow the same pattern with a name,
            // severity and distribution. The runtime type of the Tag tells the Edit and Delete
            // commands which kind of detail they received.
            foreach (InsectObservationDetailDB wod in weedObservationObject.insectObservationDetailList)
            {
                CRCell_SingleLabelEditDeleteButton wodCell = new CRCell_SingleLabelEditDeleteButton();
                wodCell.button1Text = "Edit";
                wodCell.button2Text = "Delete";

                wodCell.label = wod.insectName + ": " + wod.severity + " " + wod.distribution;
                wodCell.Tag = wod;
                wodCell.ShowSeparator = true;
                InsectCells.Add(wodCell);
            }


            foreach (CropHealthObservationDetailDB wod in weedObservationObject.cropHealthObservationDetailList)
            {
                CRCell_SingleLabelEditDeleteButton wodCell = new CRCell_SingleLabelEditDeleteButton();
                wodCell.button1Text = "Edit";
                wodCell.button2Text = "Delete";


                wodCell.label = wod.cropHealthName + ": " + wod.severity + " " + wod.distribution;
                wodCell.Tag = wod;
                wodCell.ShowSeparator = true;
                CropHealthCells.Add(wodCell);
            }


            foreach (DiseaseObservationDetailDB wod in weedObservationObject.diseaseObservationDetailList)
            {
                CRCell_SingleLabelEditDeleteButton wodCell = new CRCell_SingleLabelEditDeleteButton();
                wodCell.button1Text = "Edit";
                wodCell.button2Text = "Delete";


                wodCell.label = wod.diseaseName + ": " + wod.severity + " " + wod.distribution;
                wodCell.Tag = wod;
                wodCell.ShowSeparator = true;
                DiseaseCells.Add(wodCell);
            }



            if (theweedObservation != null)
            {

                // A field map is shown only for a reference whose ID is not the empty GUID string;
                // otherwise HasMapImage goes false.
                FileReferenceDB thefile = WeedObservationDB_Manager.fieldMapFileReference(theweedObservation);

                if (thefile != null && thefile.fileReferenceID != Guid.Empty.ToString())
                {
                    string imagePath = FileReferenceDB_Manager.LocalFileName(thefile);

                    HasMapImage = true;

                    string Extension1 = Path.GetExtension(imagePath);

                    // A local image is used only if the file exists and its extension is exactly
                    // ".bmp", ".jpg" or ".pdf". Path.GetExtension keeps case, so ".JPG" or ".png"
                    // falls to the placeholder branch.
                    if (System.IO.File.Exists(imagePath) && ((Extension1 == ".bmp") || (Extension1 == ".jpg") || (Extension1 == ".pdf")))
                    {

                        MapImage =
                            new ImageData {

                                displayImage = ImageSource.FromFile(imagePath),
                                NeedsDownload = false,
                                fileReferenceDB = thefile

                            };

                    }
                    else
                    {
                        // The placeholder is marked NeedsDownload and keeps the file reference, so
                        // a later download knows which file to fetch.
                        MapImage =
                        new ImageData
                        {

                            displayImage = ImageSource.FromFile("Image1Missing"),
                            NeedsDownload = true,
                            fileReferenceDB = thefile
                        };

                    }

                }
                else
                {
                    HasMapImage = false;
                }



                // Each note gets one CommentImageCell, tagged with its NoteObject so that
                // EditNotePressed can open it.
                foreach (NoteObject no in weedObservationObject.noteObjectList)
                {

                    CommentImageCell cell = new CommentImageCell();

                    cell.Tag = no;

                    NoteDB note = no.note;

                    // An empty note text leaves comment unset, as for a note that holds only a
                    // photo.
                    if (note.noteText != "")
                    {
                        cell.comment = note.noteText;
                    }

                    List<ImageData> cellImages = new List<ImageData>();

                    // Note files whose reference is null, or whose ID is the empty GUID string,
                    // are skipped outright rather than shown as placeholders.
                    foreach (NoteFileDB nf in no.noteFileList)
                    {
                        FileReferenceDB thefilere = NoteFileDB_Manager.FileReference(nf);


                        if (thefilere != null)
                        {
                            if (thefilere.fileReferenceID != Guid.Empty.ToString())
                            {
                                string ImagePath = FileReferenceDB_Manager.LocalFileName(thefilere);

                                string Extension1 = Path.GetExtension(ImagePath);

                                // The same existence and exact-extension rule as the field map
                                // applies.
                                if (System.IO.File.Exists(ImagePath) && ((Extension1 == ".bmp") || (Extension1 == ".jpg") || (Extension1 == ".pdf")))
                                {

                                    cellImages.Add(
                                        new ImageData
                                        {
                                            displayImage = ImageSource.FromFile(ImagePath),
                                            NeedsDownload = false,
                                            fileReferenceDB = thefilere
                                        }
                                        );

                                }
                                else
                                {

                                    cellImages.Add(
                                        new ImageData
                                        {
                                            displayImage = ImageSource.FromFile("Image1Missing"),
                                            NeedsDownload = true,
                                            fileReferenceDB = thefilere
                                        }
                                        );
                                }

                            }
                        }



                    }

                    cell.cellImages = cellImages;

                    CommentImageCells.Add(cell);


                }


            }
        }

        /// <summary>
        /// Opens the first zone map KMZ in the 2D viewer with the farm's UTM zone. Reload runs
        /// first on each press. With no map the list stays empty and nothing is shown.
        /// </summary>
        public ICommand SybebexMapButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<GenericMap_FileSyncFile> files = new List<GenericMap_FileSyncFile>();

                    if (sybebexMapKMZ != null)
                    {
                        await sybebexMapKMZ.Reload();
                        files.Add(new GenericMap_FileSyncFile(sybebexMapKMZ));
                    }

                    if (files.Count > 0)
                    {
                        await navigationState.navigationCoordinator.DisplayFileSyncFiles(files, GenericMap_ViewerType.Type2D, null, utmZone);
                    }

                });
            }
        }

        /// <summary>
        /// Stores the chosen date in the model as UTC. The CreatedDate setter calls it, so the
        /// model must already hold a weedObservation.
        /// </summary>
        void CreatedDateChanged(DateTime value)
        {


            weedObservationObject.weedObservation.observationDate = value.ToUniversalTime();

        }

        /// <summary>
        /// Opens the map image screen for a FileReferenceDB tag, but only when haveFile is true;
        /// other tags do nothing. CommandHandlerIsRunning makes a second press return early while
        /// the first runs, and it is cleared afterwards.
        /// </summary>
        public ICommand onMapPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {

                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    if (Tag is FileReferenceDB)
                    {
                        FileReferenceDB rh = Tag as FileReferenceDB;

                        if (rh.haveFile == true)
                        {
                            await this.navigationState.navigationCoordinator.DisplayImageScreen(FileReferenceDB_Manager.LocalFileName(rh), "Map");
                        }
                    }

                    CommandHandlerIsRunning = false;

                });
            }
        }

        /// <summary>
        /// Reads the device location once and stores it in the model as a new GPSLocationDB. The
        /// same CommandHandlerIsRunning guard blocks overlapping presses.
        /// </summary>
        public ICommand UseGPSLocationButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    // This method will get the current location
                    Location currentLocation = null;

                    try
                    {
                        // Any failure is swallowed and leaves currentLocation null, which then
                        // gives zero coordinates.
                        currentLocation = await Geolocation.GetLocationAsync();
                    }
                    catch (Exception)
                    {
                        // This catches other errors, such as if the user hasn't given the app permission to read GPS data,
                        // or if there's actually a problem with the GPS hardware.
                    }

                    // Without a location, both coordinates become 0.
                    GPSLocationDB newLocation = new GPSLocationDB()
                    {
                        latitude = currentLocation != null ? currentLocation.Latitude : 0,
                        longitude = currentLocation != null ? currentLocation.Longitude : 0
                    };

                    // A longitude of 0, including the null fallback above, takes the message
                    // branch, and nothing is stored.
                    if (newLocation.longitude == 0) // An invalid Longitude returned by the system
                    {
                        String message = "GPS location services does not appear to be enabled. If you choose to enable it, the location at which the observation was created will be recorded and saved. \n\n You can enable it now through your device settings.";

                        await navigationState.navigationCoordinator.DisplayMessage("GPS Location", message, "Ok", "", null, null);
                    }
                    else
                    {
                        // Both the GPS object and the row's GPSLocationID are set, so the row
                        // points at the ID of the new location.
                        weedObservationObject.gpsLocation = newLocation;
                        weedObservationObject.weedObservation.GPSLocationID = newLocation.gpsLocationID;


                        HasGPSLocation = true;
                        // Uses default number formatting, for example "49.5, -97.1".
                        GPSLocationString = $"{newLocation.latitude}, {newLocation.longitude}";

                    }


                    CommandHandlerIsRunning = false;

                });
            }
        }



        void onImagePressed(Object Tag)
        {

            if (Tag is String)
            {
                String path = Tag as String;

                if (System.IO.File.Exists(path))
                {

                    string Extension1 = Path.GetExtension(path);

                    if ((Extension1 == ".bmp") || (Extension1 == ".jpg") || (Extension1 == ".pdf"))
                    {

                    }
                }


            }

        }


        void onGPSImagePressed(Object Tag)
        {

        }


        /// <summary>
        /// Shows a GPSLocationDB tag on the map screen with its formatted coordinates; other tag
        /// types are ignored.
        /// </summary>
        public ICommand DisplayGPSPoint
        {
            get
            {
                return new Command<Object>((Object Tag) =>
                {
                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;


                    if (Tag is GPSLocationDB)
                    {
                        GPSLocationDB g = Tag as GPSLocationDB;


                        navigationState.navigationCoordinator.DisplayPointOnMapScreen(ffg, "Weed Observation Location", GPSLocationDB_Manager.FormatCoordinates(g), g);

                    }

                    CommandHandlerIsRunning = false;

                });
            }
        }



        /// <summary>
        /// After confirmation, clears the GPS point from both the object and the row, setting
        /// GPSLocationID to the empty GUID string and blanking the text.
        /// </summary>
        public ICommand DeleteGPSPoint
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {

                    // The callbacks follow the button labels in the same order, so this one runs
                    // on "Yes", and "No" has none.
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to delete the gps location?", "Yes", "No", () =>
                    {

                        weedObservationObject.gpsLocation = null;
                        weedObservationObject.weedObservation.GPSLocationID = Guid.Empty.ToString();

                        HasGPSLocation = false;
                        GPSLocationString = "";



                    },null);


                });
            }

        }

        /// <summary>
        /// Called from the Notes setter, it keeps the model's notes equal to the bound text.
        /// </summary>
        void notesTextChanged(string text)
        {

            weedObservationObject.weedObservation.notes = text;

        }


        /// <summary>
        /// Opens field and crop selection on the shared object and then refreshes, so the field,
        /// variety and crop stage cells show the new choice.
        /// </summary>
        public ICommand SelectFieldCropButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    await this.navigationState.navigationCoordinator.DisplaySelectCropPlantingsScreen(this.weedObservationObject, IsAdministrator, () =>
                    {
                        this.RefreshData();
                    });

                });
            }
        }

        /// <summary>
        /// Asks the manager to take a previous map into the object. When it returns false, the user
        /// is told no map was found.
        /// </summary>
        public ICommand UsePreviousMapButtonPressed
        {
            get
            {
                return new Command(async () =>
                {


                    if (WeedObservationObject_Manager.UsePreviousMap(weedObservationObject))
                    {

                    }
                    else
                    {
                        await this.navigationState.navigationCoordinator.DisplayMessage("No Map Found", "No Map Found", "Ok", "", null, null);
                    }


                });
            }
        }

        public ICommand FindNewMapButtonPressed
        {
            get
            {
                return new Command(() =>
                {

                });
            }
        }







        /// <summary>
        /// Confirms deletion of the whole observation. The callback after null belongs to the
        /// second button, "Remove it".
        /// </summary>
        public ICommand DeleteButtonPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {

                    await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this observation?", "Don't Remove it", "Remove it", null, () =>
                     {

                         this.DeleteWeedObservation();

                     });


                });
            }
        }



        /// <summary>
        /// Opens the weed detail screen for the tagged record and rebuilds the cells when it
        /// returns; non-weed tags are ignored.
        /// </summary>
        public ICommand EditWeedObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {


                    if (Tag is WeedObservationDetailDB)
                    {
                        WeedObservationDetailDB tagWeedObservationDetail = Tag as WeedObservationDetailDB;

                        await this.navigationState.navigationCoordinator.DisplayWeedObservationDetailScreen(weedObservationObject, tagWeedObservationDetail, () =>
                        {
                            this.RefreshData();
                        });

                    }

                });
            }
        }


        /// <summary>
        /// Removes a weed detail by its ID after confirmation. RefreshData runs only when the
        /// manager reports success, so after a failed removal the cell list stays as it was.
        /// </summary>
        public ICommand DeleteWeedObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {

                    if (Tag is WeedObservationDetailDB)
                    {
                        WeedObservationDetailDB tagWeedObservationDetail = Tag as WeedObservationDetailDB;



                        await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove Weed: " + tagWeedObservationDetail.weedName , "Don't Remove it", "Remove it", null, () =>
                        {

                            bool success = WeedObservationObject_Manager.RemoveWeedObservationDetail(weedObservationObject, tagWeedObservationDetail.weedObservationDetailID);
                            if ( success)
                            {
                                this.RefreshData();
                            }
                        
                        });

                    }

                });
            }
        }



        /// <summary>
        /// The insect counterpart of the weed detail delete, keyed by insectObservationDetailID.
        /// </summary>
        public ICommand DeleteInsectObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {

                    if (Tag is InsectObservationDetailDB)
                    {
                        InsectObservationDetailDB tagInsectObservationDetail = Tag as InsectObservationDetailDB;


                        await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove Insect: " + tagInsectObservationDetail.insectName, "Don't Remove it", "Remove it", null, () =>
                        {

                            bool success = WeedObservationObject_Manager.RemoveInsectObservationDetail(weedObservationObject, tagInsectObservationDetail.insectObservationDetailID);
                            if (success)
                            {
                                this.RefreshData();
                            }
                        

                        });

                    }

                });
            }
        }

        /// <summary>
        /// Opens the insect detail screen for the tagged record and refreshes on return; other tag
        /// types are ignored.
        /// </summary>
        public ICommand EditInsectObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {
                    if (Tag is InsectObservationDetailDB)
                    {
                        InsectObservationDetailDB tagInsectObservationDetail = Tag as InsectObservationDetailDB;

                        await this.navigationState.navigationCoordinator.DisplayInsectObservationDetailScreen(weedObservationObject, tagInsectObservationDetail,() =>
                        {
                            this.RefreshData();
                        });

                    }
                });
            }
        }


        /// <summary>
        /// Removes a crop health detail by cropHealthObservationDetailID after confirmation,
        /// refreshing only on success.
        /// </summary>
        public ICommand DeleteCropHealthObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {

                    if (Tag is CropHealthObservationDetailDB)
                    {
                        CropHealthObservationDetailDB tagCropHealthObservationDetail = Tag as CropHealthObservationDetailDB;


                        await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove Crop Health: " + tagCropHealthObservationDetail.cropHealthName, "Don't Remove it", "Remove it", null, () =>
                        {

                            bool success = WeedObservationObject_Manager.RemoveCropHealthObservationDetail(weedObservationObject, tagCropHealthObservationDetail.cropHealthObservationDetailID);
                            if (success)
                            {
                                this.RefreshData();
                            }

                        });

                    }

                });
            }
        }


        /// <summary>
        /// Opens the crop health detail screen for the tagged record and refreshes on return.
        /// </summary>
        public ICommand EditCropHealthObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {


                    if (Tag is CropHealthObservationDetailDB)
                    {
                        CropHealthObservationDetailDB tagCropHealthObservationDetail = Tag as CropHealthObservationDetailDB;

                        await this.navigationState.navigationCoordinator.DisplayCropHealthObservationDetailScreen(weedObservationObject, tagCropHealthObservationDetail,() =>
                        {
                            this.RefreshData();
                        });

                    }

                });
            }
        }

        /// <summary>
        /// Removes a disease detail by diseaseObservationDetailID after confirmation, refreshing
        /// only on success.
        /// </summary>
        public ICommand DeleteDiseaseObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {


                    if (Tag is DiseaseObservationDetailDB)
                    {
                        DiseaseObservationDetailDB tagDiseaseObservationDetail = Tag as DiseaseObservationDetailDB;


                        await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove Disease: " + tagDiseaseObservationDetail.diseaseName , "Don't Remove it", "Remove it", null, () =>
                        {

                            bool success = WeedObservationObject_Manager.RemoveDiseaseObservationDetail(weedObservationObject, tagDiseaseObservationDetail.diseaseObservationDetailID);
                            if (success)
                            {
                                this.RefreshData();
                            }

                        });

                    }

                });
            }
        }


        /// <summary>
        /// Opens the disease detail screen for the tagged record and refreshes on return.
        /// </summary>
        public ICommand EditDiseaseObservationDetailPressed
        {
            get
            {
                return new Command<Object>(async (object Tag) =>
                {

                    if (Tag is DiseaseObservationDetailDB)
                    {
                        DiseaseObservationDetailDB tagDiseaseObservationDetail = Tag as DiseaseObservationDetailDB;

                        await this.navigationState.navigationCoordinator.DisplayDiseaseObservationDetailScreen(weedObservationObject, tagDiseaseObservationDetail,() =>
                        {
                            this.RefreshData();
                        });

                    }
                });
            }
        }


        /// <summary>
        /// Offers the stage names from CropStageDB as the report type choices. The pick is written
        /// to both observationType and ReportType, since the ReportType setter does not touch the
        /// model.
        /// </summary>
        public ICommand SelectReportTypeFromListButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    List<CropStageDB> cropStages = CropStageDB_Manager.getCropStages();

                    List<string> stringArray = new List<string>();

                    foreach (CropStageDB db in cropStages)
                    {
                        stringArray.Add( db.stage);
                    }


                    await this.navigationState.navigationCoordinator.DisplayPickerScreen(stringArray, "Select Report Type", false,

                            (string key, string value) =>
                            {
                                this.weedObservationObject.weedObservation.observationType = value;
                                this.ReportType = value;
                            });


                });
            }
        }


        /// <summary>
        /// The choices come from the overall ratings list, and the pick goes into both severity and
        /// WeedRating.
        /// </summary>
        public ICommand SelectWeedRatingFromListButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    List<OverallRatingDB> cropRatings = OverallRatingDB_Manager.getOverallRatings();

                    List<string> stringArray = new List<string>();

                    foreach ( OverallRatingDB db in cropRatings)
                    {
                        stringArray.Add( db.rating);
                    }


                    await this.navigationState.navigationCoordinator.DisplayPickerScreen(stringArray, "Select Weed Rating", false,

                            (string key, string value) =>
                            {
                                this.weedObservationObject.weedObservation.severity = value;
                                this.WeedRating = value;
                            });


                });
            }
        }



        /// <summary>
        /// Uses the same ratings list as the weed rating, storing the pick in fieldVolunteerRating
        /// and VolunteerRating.
        /// </summary>
        public ICommand SelectVolunteerRatingFromListButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    List<OverallRatingDB> cropRatings = OverallRatingDB_Manager.getOverallRatings();

                    List<string> stringArray = new List<string>();

                    foreach (OverallRatingDB db in cropRatings)
                    {
                        stringArray.Add(db.rating);
                    }


                    await this.navigationState.navigationCoordinator.DisplayPickerScreen(stringArray, "Select Volunteer Rating", false,

                            (string key, string value) =>
                            {
                                this.weedObservationObject.weedObservation.fieldVolunteerRating = value;
                                this.VolunteerRating = value;
                            });


                });
            }
        }


        /// <summary>
        /// Opens the weed detail screen with null in place of an existing detail, the slot where
        /// the edit command passes the tapped record, and rebuilds on return.
        /// </summary>
        public ICommand AddWeedsPressed
        {
            get
            {
                return new Command(async () =>
                {

                    await this.navigationState.navigationCoordinator.DisplayWeedObservationDetailScreen(weedObservationObject, null, 
                    () =>
                    {
                        this.RefreshData();
                    });

                });
            }
        }

        public ICommand AddInsectsPressed
        {
            get
            {
                return new Command(async () =>
                {
                    // The guard makes a second tap return early while this screen is still being
                    // awaited.
                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    await this.navigationState.navigationCoordinator.DisplayInsectObservationDetailScreen(weedObservationObject, null, 
                    () =>
                    {
                        this.RefreshData();
                    });


                    CommandHandlerIsRunning = false;

                });
            }
        }

        /// <summary>
        /// Opens the crop health detail screen with no existing detail, with the same guard as the
        /// insect add.
        /// </summary>
        public ICommand AddCropHealthPressed
        {
            get
            {
                return new Command(async () =>
                {


                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    await this.navigationState.navigationCoordinator.DisplayCropHealthObservationDetailScreen(weedObservationObject, null, 
                    () =>
                    {
                        this.RefreshData();
                    });
                    CommandHandlerIsRunning = false;

                });
            }
        }

        /// <summary>
        /// Opens the disease detail screen with no existing detail, with the same guard.
        /// </summary>
        public ICommand AddDiseasesPressed
        {
            get
            {
                return new Command(async () =>
                {

                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    await this.navigationState.navigationCoordinator.DisplayDiseaseObservationDetailScreen(weedObservationObject, null, 
                    () =>
                    {
                        this.RefreshData();
                    });

                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Opens the comment screen with no existing note and rebuilds on return.
        /// </summary>
        public ICommand AddCommentsPressed
        {
            get
            {
                return new Command(async () =>
                {


                    await this.navigationState.navigationCoordinator.DisplayWeedObservationCommentScreen(weedObservationObject, null, "Comment", () =>
                    {

                        this.RefreshData();
                    });

                });
            }
        }


        /// <summary>
        /// Takes a photo, attaches it as a new note and rebuilds the cells. A null result does
        /// nothing, and any exception is written to the console.
        /// </summary>
        public ICommand TakePicturePressed
        {
            get
            {
                return new Command(async () =>
                {

                    try
                    {
                        FileReferenceData photoData = await TakePhoto(true);

                        if (photoData != null)
                        {
                            await ImagePickerDone(photoData);

                            // RefreshData rebuilds CommentImageCells from noteObjectList, which
                            // now holds the new note, so the cell ImagePickerDone appended is
                            // replaced by a rebuilt one.
                            RefreshData();
                        }
                    }
                    catch (Exception e)
                    {


                        System.Console.WriteLine("CapturePhotoAsync THREW: " + e.Message);
                    }

                });
            }
        }




        /// <summary>
        /// Follows the same flow for a picked picture, without an exception catch.
        /// </summary>
        public ICommand AttachPicturePressed
        {
            get
            {
                return new Command(async () =>
                {
                    FileReferenceData photoData = await AttachPicture(true);
                    if (photoData != null)
                    {
                        await ImagePickerDone(photoData);

                        RefreshData();

                    }
                });
            }
        }



        /// <summary>
        /// Wraps a new photo's file reference in a new note. It looks up the file reference,
        /// creates and saves a NoteObject, and links a NoteFileDB to it. When permitted it adds a
        /// GPS location ID, then it parents the note to this observation, adds it to noteObjectList
        /// and appends a display cell.
        /// </summary>
        async System.Threading.Tasks.Task ImagePickerDone(FileReferenceData photoData)
        {


            FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(photoData.fileReferenceID.ToString());



            NoteObject newNoteObject = new NoteObject();
            // SaveCopy runs before the note's ID is read for newNoteFile.noteID a few lines below.
            NoteObject_Manager.SaveCopy(newNoteObject);

            newNoteObject.fileReferenceList.Add(fileReference);

            NoteFileDB newNoteFile = new NoteFileDB();
            newNoteFile.fileReferenceID = photoData.fileReferenceID.ToString();
            newNoteFile.noteID = newNoteObject.note.noteID;


            // Runs only with permission. The point is created here, and only its ID is kept on the
            // note file.
            if (LocationPermissionGranted)
            {
                // This method will get the current location
                Location _currentLocation = await Geolocation.GetLocationAsync();


                GPSLocationDB gpsLocation = new GPSLocationDB();

                gpsLocation.latitude = _currentLocation.Latitude;
                gpsLocation.longitude = _currentLocation.Longitude;

                // store gpsLocation in Note detail
                newNoteFile.gpsLocationID = gpsLocation.gpsLocationID;

            }

            // parentRowID ties the note to this observation, and farmContactID comes from the
            // navigation state.
            newNoteObject.note.parentRowID = weedObservationObject.weedObservation.weedObservationID;
            newNoteObject.note.farmContactID = this.navigationState.theFarmContact.farmContactID;
            newNoteObject.note.noteType = 9;

            newNoteObject.noteFileList.Add(newNoteFile);

            weedObservationObject.noteObjectList.Add(newNoteObject);

            // append CommentImageCell
            {
                // The cell shows the local file directly with NeedsDownload false, treating the
                // file as present on the device.
                CommentImageCell imc = new CommentImageCell();

                imc.Tag = newNoteObject;
                imc.comment = "";

                string path = FileReferenceDB_Manager.LocalFileName(fileReference);

                List<ImageData> imageData = new List<ImageData>();

                imageData.Add(new ImageData
                {
                    displayImage = ImageSource.FromFile(path),
                    NeedsDownload = false,
                    fileReferenceDB = fileReference
                });

                imc.cellImages = imageData;

                this.CommentImageCells.Add(imc);
            }

        }

        void KeepOriginalImageSizeChanged(Object tag)
        {


        }



        /// <summary>
        /// The command parameter is the whole CommentImageCell. Its Tag must be a NoteObject;
        /// otherwise nothing opens and the guard is simply cleared.
        /// </summary>
        public ICommand EditNotePressed
        {
            get
            {
                return new Command<Object>(async (Object dataObject) =>
                {

                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    CommentImageCell comment = dataObject as CommentImageCell;

                    if (comment != null)
                    {
                        NoteObject note = comment.Tag as NoteObject;

                        if (note != null)
                        {
                            await this.navigationState.navigationCoordinator.DisplayWeedObservationCommentScreen(weedObservationObject, note, "Comment", () =>
                            {
                                this.RefreshData();
                            });
                        }

                    }
                    CommandHandlerIsRunning = false;

                });
            }
        }


        /// <summary>
        /// Goes home at once when ChangesExist is false. Otherwise it asks first, and the second
        /// button, "Go Home", navigates.
        /// </summary>
        public async void HomeButtonPressed()
        {
            // the idea is that we only need to display the message if there are changes.  check for changes and change message.

            if (!WeedObservationObject_Manager.ChangesExist(weedObservationObject))
            {

                await this.navigationState.navigationCoordinator.Home();

            }
            else
            {
                await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving?", "Don't Go Home", "Go Home", null, async () =>
                {
                    await this.navigationState.navigationCoordinator.Home();
                });
            }
        }



        /// <summary>
        /// Makes the same check as HomeButtonPressed but goes back; the second button, "Go Back",
        /// navigates.
        /// </summary>
        public async void BackButtonPressed()
        {
            if (!WeedObservationObject_Manager.ChangesExist(weedObservationObject))
            {
                this.navigationState.navigationCoordinator.Back();
            }
            else
            {

                // the idea is that we only need to display the message if there are changes.  check for changes and change message.

                await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null, () =>
                {
                    this.navigationState.navigationCoordinator.Back();
                });


            }

        }



        /// <summary>
        /// Requires a field with a non-empty name. It then saves, sends WeedObservationWasAdded
        /// without data or WeedObservationWasUpdated with the ID string, and goes back. Subscribers
        /// must use ViewModel_Base as the sender type, plus String as the argument type for the
        /// update.
        /// </summary>
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(async () =>
                {


                    if (weedObservationObject.field == null || String.IsNullOrEmpty(weedObservationObject.field.fieldName))
                    {


                        await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select a Field and Crop prior to saving this record.", "Ok", "", null, null);
                        return;
                    }


                    WeedObservationObject_Manager.SaveChanges(weedObservationObject);

                    if (isAdd)
                    {
                        // send the add ItemAdded event.
                        MessagingCenter.Send<ViewModel_Base>(this, "WeedObservationWasAdded");
                    }
                    else
                    {
                        // send the update ItemAdded event.
                        MessagingCenter.Send<ViewModel_Base, String>(this, "WeedObservationWasUpdated", this.weedObservationObject.weedObservation.weedObservationID);
                    }

                    // navigate back to the previous screen.
                    this.navigationState.navigationCoordinator.Back();


                });
            }
        }


        /// <summary>
        /// The ID is read before Delete so that the deleted message can still carry it. After the
        /// message, navigation calls RemoveXPagesAndPop(2).
        /// </summary>
        async void DeleteWeedObservation()
        {
            String observationID = this.weedObservationObject.weedObservation.weedObservationID;

            WeedObservationObject_Manager.Delete(weedObservationObject);

            // send the Update ItemAdded event.
            MessagingCenter.Send<ViewModel_Base, String>(this, "WeedObservationWasDeleted", observationID);

            await this.navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
        }


        /// <summary>
        /// Goes back without the ChangesExist check that BackButtonPressed makes.
        /// </summary>
        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() =>
                {

                    // navigate back to the previous screen.
                    this.navigationState.navigationCoordinator.Back();

                });
            }
        }


        /// <summary>
        /// Tag is the stage record from a crop stage Edit/Delete cell. After confirmation it is
        /// removed by weedObservationCropStageID, and the cells rebuild on success.
        /// </summary>
        public ICommand DeleteWeedObservationCropStagePressed
        {
            get
            {
                return new Command<Object>(async (Object Tag) =>
                {


                    WeedObservationCropStageDB dataObject = Tag as WeedObservationCropStageDB;

                    if (dataObject != null)
                    {


                        await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove Weed Observation Crop Stage: " + dataObject.cropStage, "Don't Remove it", "Remove it", null, () =>
                        {


                            bool success = WeedObservationObject_Manager.RemoveWeedObservationCropStage(weedObservationObject, dataObject.weedObservationCropStageID);
                            if (success)
                            {
                                this.RefreshData();
                            }

                        });
                    }

                });

            }
        }


        /// <summary>
        /// Opens the stage screen with no variety and the existing stage record, then refreshes.
        /// </summary>
        public ICommand EditWeedObservationCropStagePressed
        {
            get
            {
                return new Command<Object>(async (Object Tag) =>
                {

                    WeedObservationCropStageDB dataObject = Tag as WeedObservationCropStageDB;

                    if (dataObject != null)
                    {
                        await this.navigationState.navigationCoordinator.DisplayWeedObservationCropStageScreen(weedObservationObject, null, dataObject, () =>
                        {
                            this.RefreshData();
                        });
                    }
                });
            }
        }


        /// <summary>
        /// Tag is the variety from a link button. The stage screen gets that variety and no stage
        /// record.
        /// </summary>
        public ICommand AddWeedObservationCropStagePressed
        {
            get
            {

                return new Command<Object>(async (Object Tag) =>
                {
                    CropPlantingVarietyDB dataObject = Tag as CropPlantingVarietyDB;
                    if ( dataObject != null)
                    {

                        await this.navigationState.navigationCoordinator.DisplayWeedObservationCropStageScreen(weedObservationObject, dataObject, null, () =>
                        {
                            this.RefreshData();
                        });
                    }

                });
            }
        }









        /// <summary>
        /// Removes the note with the given ID from the object once the user picks "Remove it".
        /// </summary>
        async void RemoveCommentPressed(string NoteID)
        {



            await this.navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this Comment/Picture", "Don't Remove it", "Remove it", null, () =>
            {

                WeedObservationObject_Manager.RemoveNote(this.weedObservationObject, NoteID);
            });

        }

        /// <summary>
        /// Builds a download list of file references the device lacks. It covers the field map,
        /// labelled "Field Map", and each note file of the observation's notes, which are listed
        /// with the user ID. IDs that are empty or the empty GUID string are skipped.
        /// </summary>
        void downloadAllFiles()
        {

            List<FileDownload_FileReferenceDB> files = new List<FileDownload_FileReferenceDB>();

            if (!string.IsNullOrEmpty(weedObservationObject.weedObservation.fieldMapFileReferenceID) && !weedObservationObject.weedObservation.fieldMapFileReferenceID.Equals(Guid.Empty.ToString()))
            {
                FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(weedObservationObject.weedObservation.fieldMapFileReferenceID);
                if (fileReference != null && !fileReference.haveFile)
                {
                    files.Add(new FileDownload_FileReferenceDB(fileReference, "Field Map"));
                }
            }

            foreach (NoteDB note in WeedObservationDB_Manager.Notes(weedObservationObject.weedObservation, false, this._UserID))
            {
                foreach (NoteFileDB noteFile in NoteDB_Manager.NoteFiles(note))
                {
                    if (!string.IsNullOrEmpty(noteFile.fileReferenceID) && !noteFile.fileReferenceID.Equals(Guid.Empty.ToString()))
                    {
                        FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(noteFile.fileReferenceID);
                        if (fileReference != null && !fileReference.haveFile)
                        {
                            files.Add(new FileDownload_FileReferenceDB(fileReference));
                        }
                    }
                }
            }


        }
    }
}

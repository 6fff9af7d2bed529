/*
 * Builds a read-only view of one stored field observation for data binding. The constructor only
 * records the observation, the user ID and the farm contact, and creates empty collections.
 * RefreshData then reloads the record by its ID and fills the display strings, the weed, insect,
 * crop health and disease rows, the field map cell and the comment/image cells. The commands react
 * to taps: they either show a local file or gather file references that are not yet on the device,
 * open the edit screen, or copy the observation and edit the copy. RefreshData must run before
 * downloadAllFiles, because that method reads weedObservationObject, which only RefreshData sets.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.IO;
using Xamarin.Forms;
using System.Globalization;
using Microsoft.Extensions.Logging;

using Plugin.Media;
using Plugin.Media.Abstractions;
using BelroVan.ViewModels;
using BelroVan.Views;

namespace BelroVan {
    /// <summary>
    /// View model behind the read-only observation screen. Every bindable property raises
    /// OnPropertyChanged with its own name, so the name strings must stay in step with the property
    /// names.
    /// </summary>
    public class WeedObservationViewOnly_ViewModel : ViewModel_Base {
		
        /// <summary>
        /// Set only by RefreshData. downloadAllFiles reads its weedObservation member, so it stays
        /// null until the first refresh.
        /// </summary>
        public WeedObservationObject weedObservationObject;
        /// <summary>
        /// The constructor seeds this with the caller's record. RefreshData replaces it with a
        /// fresh copy loaded by ID, and CopyAsNewButtonPressed points it at the new copy.
        /// </summary>
        public WeedObservationDB weedObservation;
		
        /// <summary>
        /// Starts as the Guid.Empty text, but the constructor always overwrites it with the device
        /// user's ID. It is passed to the Notes lookups and to CopyAsNew.
        /// </summary>
        public string _UserID = Guid.Empty.ToString();
        /// <summary>
        /// Taken from the navigation state and used only when copying the observation.
        /// </summary>
        public FarmContactDB _FarmContactDB;

        FieldDB _FieldDB;

        /// <summary>
        /// Backing fields for the display strings below. RefreshData fills them from the stored
        /// record and its lookups.
        /// </summary>
        string notes;
        string createdDate;
        string createdBy;
        bool hasGPSLocation;
        string gpsLocation;
        string reportType;
        string weedRating;
        string volunteerWeedRating;
        string cropPlantingVarieties;

        /// <summary>
        /// Each row list is created once in the constructor and then cleared and refilled in place.
        /// Views bound to it keep the same instance and see the changes through the collection's
        /// own notifications.
        /// </summary>
        ObservableCollection<CRCell> weedCells;
        bool hasWeeds;
        ObservableCollection<CRCell> insectCells;
        bool hasInsects;
        ObservableCollection<CRCell> cropHealthCells;
        bool hasCropHealth;
        ObservableCollection<CRCell> diseaseCells;
        bool hasDisease;

        bool _hasComments;
        ObservableCollection<CommentImageCell> commentImageCells;

        CRCell_Image1 fieldmapimage;
        bool _hasFieldmapImage;

        public FieldDB fieldDB
        {
            set { this._FieldDB = value; OnPropertyChanged("fieldDB"); }
            get { return this._FieldDB; }
        }

        public string Notes
        {
            set { this.notes = value; OnPropertyChanged("Notes"); }
            get { return this.notes; }
        }
        public string CreatedDate
        {
            set { this.createdDate = value; OnPropertyChanged("CreatedDate"); }
            get { return this.createdDate; }
        }
        public string CreatedBy
        {
            set { this.createdBy = value; OnPropertyChanged("CreatedBy"); }
            get { return this.createdBy; }
        }
        public bool HasGPSLocation
        {
            set { this.hasGPSLocation = value; OnPropertyChanged("HasGPSLocation"); }
            get { return this.hasGPSLocation; }
        }
        public string GPSLocation
        {
            set { this.gpsLocation = value; OnPropertyChanged("GPSLocation"); }
            get { return this.gpsLocation; }
        }

        public string ReportType
        {
            set { this.reportType = value; OnPropertyChanged("ReportType"); }
            get { return this.reportType; }
        }
        public string WeedRating
        {
            set { this.weedRating = value; OnPropertyChanged("WeedRating"); }
            get { return this.weedRating; }
        }

        public string VolunteerWeedRating
        {
            set { this.volunteerWeedRating = value; OnPropertyChanged("VolunteerWeedRating"); }
            get { return this.volunteerWeedRating; }
        }

        public string CropPlantingVarieties
        {
            set { this.cropPlantingVarieties = value; OnPropertyChanged("CropPlantingVarieties"); }
            get { return this.cropPlantingVarieties; }
        }

        //---------------------
        //  Cells
        //---------------------

        public ObservableCollection<CRCell> WeedCells
        {
            set { this.weedCells = value; OnPropertyChanged("WeedCells"); }
            get { return this.weedCells; }
        }
        /// <summary>
        /// Each Has* flag is reset to false on every refresh and turned true only when its detail
        /// list has at least one row. The view can use it to hide an empty section.
        /// </summary>
        public bool HasWeeds
        {
            set { this.hasWeeds = value; OnPropertyChanged("HasWeeds"); }
            get { return this.hasWeeds; }
        }
        public ObservableCollection<CRCell> InsectCells
        {
            set { this.insectCells = value; OnPropertyChanged("InsectCells"); }
            get { return this.insectCells; }
        }
        public bool HasInsects
        {
            set { this.hasInsects = value; OnPropertyChanged("HasInsects"); }
            get { return this.hasInsects; }
        }

        public ObservableCollection<CRCell> CropHealthCells
        {
            set { this.cropHealthCells = value; OnPropertyChanged("CropHealthCells"); }
            get { return this.cropHealthCells; }
        }
        public bool HasCropHealth
        {
            set { this.hasCropHealth = value; OnPropertyChanged("HasCropHealth"); }
            get { return this.hasCropHealth; }
        }

        public ObservableCollection<CRCell> DiseaseCells
        {
            set { this.diseaseCells = value; OnPropertyChanged("DiseaseCells"); }
            get { return this.diseaseCells; }
        }
        public bool HasDisease
        {
            set { this.hasDisease = value; OnPropertyChanged("HasDisease"); }
            get { return this.hasDisease; }
        }

        /// <summary>
        /// True exactly when the Notes lookup returned at least one note. It is set before the
        /// comment cells are added.
        /// </summary>
        public bool HasComments
        {
            set { this._hasComments = value; OnPropertyChanged("HasComments"); }
            get { return this._hasComments; }
        }
        public ObservableCollection<CommentImageCell> CommentImageCells
        {
            set { this.commentImageCells = value; OnPropertyChanged("CommentImageCells"); }
            get { return this.commentImageCells; }
        }

        //---------- Field Map --------

        public CRCell_Image1 FieldMapImage
        {
            set { this.fieldmapimage = value; OnPropertyChanged("FieldMapImage"); }
            get { return this.fieldmapimage; }
        }

        /// <summary>
        /// The constructor starts this false and clears FieldMapImage.
        /// </summary>
        public bool HasFieldMapImage
        {
            set { this._hasFieldmapImage = value; OnPropertyChanged("HasFieldMapImage"); }
            get { return this._hasFieldmapImage; }
        }

        //=====================================
        //     WeedObervationViewOnly_ViewModel
        //=====================================
        //-------------------------
        //
        // Constructors
        //
        //-------------------------
        public WeedObservationViewOnly_ViewModel (NavigationState navigationState, WeedObservationDB _args) : base(navigationState)
        {
            // Needs navigationState.ClientDeviceUserDB to be non-null, or construction throws.
            this._UserID = navigationState.ClientDeviceUserDB.userid.ToString();
            this._FarmContactDB = navigationState.theFarmContact;
            // Only weedObservationID from this record is read later, because RefreshData reloads
            // the full record.
            this.weedObservation = _args;

            // No data is loaded here. The collections are created now so that RefreshData's Clear
            // calls have objects to work on.
            this.HasGPSLocation = false;
            this.HasFieldMapImage = false;
            this.FieldMapImage = null;
            this.WeedCells = new ObservableCollection<CRCell>();
            this.InsectCells = new ObservableCollection<CRCell>();
            this.CropHealthCells = new ObservableCollection<CRCell>();
            this.DiseaseCells = new ObservableCollection<CRCell>();
            this.CommentImageCells = new ObservableCollection<CommentImageCell>();
        }

        /// <summary>
        /// Fixed title. It has no setter, so it never raises a change notification.
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                return "View Observation";
            }
        }
        /// <summary>
        /// Rebuilds every displayed value from storage. It reloads the record, derives the strings,
        /// fills the four row lists and builds one comment cell per note. If the record no longer
        /// exists, it navigates back instead.
        /// </summary>
        public override void RefreshData()
        {
            // Clear lists
            CommentImageCells.Clear();
            // Clearing first keeps repeated refreshes, such as the one after Copy As New, from
            // adding the same rows twice.
            InsectCells.Clear();
            WeedCells.Clear();
            CropHealthCells.Clear();
            DiseaseCells.Clear();

            // Reloads by ID so edits made on other screens show up. A null result means the record
            // is gone, which is handled in the else branch at the end.
            weedObservation = WeedObservationDB_Manager.getWeedObservation(weedObservation.weedObservationID);
            if (weedObservation != null) {

                weedObservationObject = WeedObservationDB_Manager.getWeedObservationObject(weedObservation);

                //-------------------------
                //  Field
                //-------------------------
                fieldDB = WeedObservationDB_Manager.getField(weedObservation);

                // Builds "variety" or "variety: stage" strings. For example, variety Alpha with
                // one matching stage V3 gives "Alpha: V3", and two matching stages V3 and V4 give
                // "Alpha: V3: V4". The name match uses string.Equals, so it is case-sensitive.
                List<CropPlantingVarietyDB> cropPlantingVarietyDBs = CropPlantingDB_Manager.CropPlantingVarieties(WeedObservationDB_Manager.getCropPlanting(weedObservation));
                List<WeedObservationCropStageDB> weedObservationCropStageDBs = WeedObservationDB_Manager.getWeedObservationCropStages(weedObservation);
                foreach (CropPlantingVarietyDB cropPlantingVarietyDB in cropPlantingVarietyDBs)
                {
                    string cropPlantingVarietyString = "";
                    cropPlantingVarietyString += cropPlantingVarietyDB.cropVarietyName;
                    // Match up a crop stage with the crop variety
                    foreach (WeedObservationCropStageDB weedObservationCropStageDB in weedObservationCropStageDBs)
                    {
                        if (cropPlantingVarietyDB.cropVarietyName.Equals(weedObservationCropStageDB.cropVarietyName))
                        {
                            cropPlantingVarietyString += ": " + weedObservationCropStageDB.cropStage;
                        }
                    }
                    // This assignment runs once per variety, so the property ends up holding the
                    // last variety's string. With no varieties it keeps whatever value it had
                    // before.
                    CropPlantingVarieties = cropPlantingVarietyString;
                }

                //--------------------------
                //  Date and creator
                //--------------------------

                CreatedBy = WeedObservationDB_Manager.getWeedObservationCreator(weedObservation);
                // The stored date is treated as UTC and shown in device local time. The invariant
                // culture fixes English month abbreviations, using the pattern three-letter month,
                // two-digit day, comma, four-digit year.
                DateTime utcTime = weedObservation.observationDate;
                DateTime theCreationDate = utcTime.ToLocalTime();
                CreatedDate = theCreationDate.ToString("MMM dd, yyyy", CultureInfo.InvariantCulture);

                //--------------------------
                //  GPS
                //--------------------------

                if (weedObservation.GPSLocationID != null)
                {
                    // The flag is raised before the lookup. If the lookup returns null, the flag
                    // stays true and GPSLocation keeps its previous text.
                    HasGPSLocation = true;
                    GPSLocationDB aLocation = GPSLocationDB_Manager.getGPSLocation(weedObservation.GPSLocationID);
                    if (aLocation != null)
                    {
                        GPSLocation = GPSLocationDB_Manager.FormatCoordinates(aLocation);
                        // An empty formatted coordinate string hides the GPS line even though a
                        // location ID exists.
                        if (string.IsNullOrEmpty(GPSLocation))
                        {
                            HasGPSLocation = false;
                        } else
                        {
                            HasGPSLocation = true;
                        }
                    }
                }

                //--------------------------
                //
                // Strings
                //
                //--------------------------
                ReportType = weedObservation.observationType;
                // These strings are copied as stored, with no formatting or null substitution.
                WeedRating = weedObservation.severity;
                VolunteerWeedRating = weedObservation.fieldVolunteerRating;
                Notes = weedObservation.notes;


                //
                // Weeds Cell
                //
                HasWeeds = false;
                // The code calls Count straight away, so it relies on the manager returning an
                // empty list rather than null.
                List<WeedObservationDetailDB> weedObservationDetails = WeedObservationDB_Manager.getWeedObservationDetails(weedObservation);
                if (weedObservationDetails.Count > 0)
                {
                    HasWeeds = true;
                    foreach (WeedObservationDetailDB weedObservationDetailDB in weedObservationDetails)
                    {
                        CRCell_LabelAndValue aCell = new CRCell_LabelAndValue();
                        // For example, weedType Broadleaf, weedName Thistle, stage Early, severity
                        // High and distribution Patchy give the label "Broadleaf/Thistle" and the
                        // value "Early High Patchy". A null part concatenates as empty, which
                        // leaves a doubled space.
                        aCell.Label = weedObservationDetailDB.weedType + "/" + weedObservationDetailDB.weedName ;
                        aCell.Value = weedObservationDetailDB.weedStage + " " + weedObservationDetailDB.severity + " " + weedObservationDetailDB.distribution;
                        WeedCells.Add(aCell);
                    }

                }

                //
                // Insects Cell
                //
                HasInsects = false;
                // Same pattern as the weeds, but insect rows have no stage, so the value is just
                // "severity distribution".
                List<InsectObservationDetailDB> insectObservationDetails = WeedObservationDB_Manager.getInsectObservationDetails(weedObservation);
                if (insectObservationDetails.Count > 0)
                {
                    HasInsects = true;
                    foreach (InsectObservationDetailDB insectObservationDetailDB in insectObservationDetails)
                    {
                        CRCell_LabelAndValue aCell = new CRCell_LabelAndValue();
                        aCell.Label = insectObservationDetailDB.insectName;
                        aCell.Value = insectObservationDetailDB.severity + " " + insectObservationDetailDB.distribution;
                        InsectCells.Add(aCell);
                    }
                }

                //
                // Crop Health Cell
                //
                HasCropHealth = false;
                // Crop health rows follow the insect layout: the name is the label and "severity
                // distribution" is the value.
                List<CropHealthObservationDetailDB> cropHealthObservationDetails = WeedObservationDB_Manager.getCropHealthObservationDetails(weedObservation);
                if (cropHealthObservationDetails.Count > 0)
                {
                    HasCropHealth = true;
                    foreach (CropHealthObservationDetailDB cropHealthObservationDetailDB in cropHealthObservationDetails)
                    {
                        CRCell_LabelAndValue aCell = new CRCell_LabelAndValue();
                        aCell.Label = cropHealthObservationDetailDB.cropHealthName;
                        aCell.Value = cropHealthObservationDetailDB.severity + " " + cropHealthObservationDetailDB.distribution;
                        CropHealthCells.Add(aCell);
                    }
                }

                //
                // Disease Cell
                //
                HasDisease = false;
                // Disease rows use the same label and value layout as crop health.
                List<DiseaseObservationDetailDB> adiseaseObservationDetails = WeedObservationDB_Manager.getDiseaseObservationDetails(weedObservation);
                if (adiseaseObservationDetails.Count > 0)
                {
                    HasDisease = true;
                    foreach (DiseaseObservationDetailDB adiseaseObservationDetail in adiseaseObservationDetails)
                    {
                        CRCell_LabelAndValue aCell = new CRCell_LabelAndValue();
                        aCell.Label = adiseaseObservationDetail.diseaseName;
                        aCell.Value = adiseaseObservationDetail.severity + " " + adiseaseObservationDetail.distribution;
                        DiseaseCells.Add(aCell);
                    }
                }

                //-------------------------------
                //  FieldMap Image
                //--------------------------------

                FileReferenceDB fieldmap_fileReferenceDB = WeedObservationDB_Manager.fieldMapFileReference(weedObservation);
                // With a field map reference, a "Field Map" header goes into the base class's
                // _cells list. A medium image cell is also built from the local file name, with
                // the file reference as its Tag so that onMapPressed receives it.
                if (fieldmap_fileReferenceDB != null)
                {
                    CRCell_SectionHeader fieldMapHeader = new CRCell_SectionHeader();
                    fieldMapHeader.title = "Field Map";
                    _cells.Add(fieldMapHeader);
                    FieldMapImage = new CRCell_Image1();
                    FieldMapImage.FileName = FileReferenceDB_Manager.LocalFileName(fieldmap_fileReferenceDB);
                    FieldMapImage.Tag = fieldmap_fileReferenceDB;
                    FieldMapImage.CellSize = CRImageCellSize.Medium;
                }

                //-------------------------------
                //
                //  Notes, Images, and SketchMaps
                //    in a list
                //-------------------------------
                List<NoteDB> noteDBs = WeedObservationDB_Manager.Notes(weedObservation, false, _UserID);
                // HasComments follows the note count. The loop below simply does nothing when the
                // list is empty.
                if (noteDBs.Count > 0)
                {
                    HasComments = true;
                } else
                {
                    HasComments = false;
                }
                // Each note becomes one cell holding its text and the list of its attached files.
                foreach (NoteDB aNote in noteDBs)
                {
                    CommentImageCell aCommentImageCell = new CommentImageCell();
                    // A note with empty text leaves the comment unset, so it stays null.
                    if (aNote.noteText != "") {
                        aCommentImageCell.comment = aNote.noteText;
                    }

                    List<ImageData> aImageDataList = new List<ImageData>();
                    List<NoteFileDB> noteFiles = NoteDB_Manager.NoteFiles(aNote);
                    foreach (NoteFileDB noteFileDB in noteFiles)
                    {
                        FileReferenceDB fr = NoteFileDB_Manager.FileReference(noteFileDB);
                        if (fr != null)
                        {
                            // References whose ID is the Guid.Empty text are skipped entirely and
                            // get no image entry.
                            if (fr.fileReferenceID != Guid.Empty.ToString()) {
                                // TEST FOR EXISTING FILE
                                string aFilename = FileReferenceDB_Manager.LocalFileName(fr);
                                string ext = Path.GetExtension(aFilename);
                                // The file is shown directly only if it exists locally and has one
                                // of three lowercase extensions. For example, "a.jpg" on disk is
                                // shown, while "a.JPG", "a.png" or a missing file falls to the
                                // placeholder branch with NeedsDownload set.
                                if (File.Exists(aFilename) && (ext == ".bmp" || ext == ".jpg" || ext == ".pdf"))
                                {
                                    ImageData aImageData = new ImageData
                                    {
                                        displayImage = aFilename,
                                        NeedsDownload = false,
                                        fileReferenceDB = fr
                                    };
                                    aImageDataList.Add(aImageData);
                                }
                                else
                                {
                                    // The placeholder is loaded by name through
                                    // ImageSource.FromFile. NeedsDownload tells onImagePressed to
                                    // gather downloads instead of opening the file.
                                    ImageData aImageData = new ImageData
                                    {
                                        displayImage = ImageSource.FromFile("Image1Missing"),
                                        NeedsDownload = true,
                                        fileReferenceDB = fr
                                    };
                                    aImageDataList.Add(aImageData);
                                }
                            }
                        }
                    }
                    // A note with no usable files still gets a cell, with an empty image list.
                    aCommentImageCell.cellImages = aImageDataList;
                    CommentImageCells.Add(aCommentImageCell);
                }

            }
            else
            {
                Global.Logger?.LogInformation("WeedObservationViewOnly_ViewModel: ReloadData WeedObservationDB does not exist");
                navigationState.navigationCoordinator.Back();
                return;
            }
        }

        /// <summary>
        /// Returns false if any non-empty name is missing on disk, and true for an empty list or
        /// one with only null or empty names. The loop does not stop at the first missing file.
        /// </summary>
        private bool imageFilesExist(List<string> fileNames)
        {
            bool exist = true;
            foreach (string fileName in fileNames)
            {
                // String should not be empty - video filename is not returned
                if (!String.IsNullOrEmpty(fileName))
                {
                    if (!File.Exists(fileName))
                    {
                        exist = false;
                    }
                }
            }
            return exist;
        }

        //
        //  Hit on either the image or the image title...the server file doesn't display, kick off the download first
        //
        public ICommand onMapPressed
        {
            get
            {
                // Each read of the property builds a new Command. A Tag that is not a
                // FileReferenceDB is ignored, and a reference whose haveFile is false leads to
                // downloadAllFiles.
                return new Command<object>(Tag =>
                {
                    if (Tag is FileReferenceDB)
                    {
                        FileReferenceDB aFileReferenceDB = (FileReferenceDB)Tag;
                        if (aFileReferenceDB.haveFile)
                        {
                            FileReferenceDB_Manager.LocalFileName(aFileReferenceDB);
                        }
                        else
                        {
                            downloadAllFiles();
                        }
                    }
                });
            }
        }

  
        public ICommand onImagePressed
        {
            get
            {
                return new Command<object>(Tag =>
                {
                    // CommandHandlerIsRunning comes from the base class and makes a second tap
                    // return at once. The handler is synchronous, so the flag is cleared at the
                    // end of the same call.
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }
                    CommandHandlerIsRunning = true;


                    // A Tag that is not an ImageData gives null through the as cast, and nothing
                    // happens except setting and clearing the flag.
                    ImageData aImageData = Tag as ImageData;
                    if (aImageData != null)
                    {
                        if (aImageData.NeedsDownload)
                        {
                            this.downloadAllFiles();
                        }
                        else
                        {
                            // The allowed extensions are passed without the leading dot, unlike
                            // the check in RefreshData.
                            this.DisplayImageFile(aImageData.fileReferenceDB, new List<string> { "bmp", "jpg", "pdf" });
                        }
                    }

                    CommandHandlerIsRunning = false;
                });
            }
        }

        //
        //  download file from the server
        //
        private void onImageDownloadPressed(Object Tag)
        {
            // Takes the same path as onImagePressed's download branch and ignores its Tag.
            downloadAllFiles();
        }
        /// <summary>
        /// Gathers one FileDownload_FileReferenceDB for the field map and one for each note file
        /// whose reference exists but is not yet local (haveFile false). It reads
        /// weedObservationObject, so it throws if RefreshData has not set it.
        /// </summary>
        private void downloadAllFiles()
        {
            List<FileDownload_FileReferenceDB> FileDownload_FileReferenceDBs = new List<FileDownload_FileReferenceDB>();

            // FieldMap
            if (!String.IsNullOrEmpty(weedObservationObject.weedObservation.fieldMapFileReferenceID) &&
                !weedObservationObject.weedObservation.fieldMapFileReferenceID.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(weedObservationObject.weedObservation.fieldMapFileReferenceID);
                // Only the field map entry gets the "Field Map" label. Photo entries use the
                // one-argument constructor.
                if (fileReferenceDB != null && !fileReferenceDB.haveFile) {
                    FileDownload_FileReferenceDBs.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Field Map"));
                }
            }

            // Photos
            List<NoteDB> noteDBs = WeedObservationDB_Manager.Notes(weedObservationObject.weedObservation, false, _UserID);
            foreach (NoteDB aNote in noteDBs)
            {
                List<NoteFileDB> noteFileDBs = NoteDB_Manager.NoteFiles(aNote);
                foreach (NoteFileDB noteFileDB in noteFileDBs)
                {
                    // Note files with an empty ID or the all-zero Guid text are passed over, just
                    // as the field map check above does.
                    if (!String.IsNullOrEmpty(noteFileDB.fileReferenceID) &&
                        !noteFileDB.fileReferenceID.Equals("00000000-0000-0000-0000-000000000000"))
                    {
                        FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(noteFileDB.fileReferenceID);
                        if (fileReferenceDB != null && !fileReferenceDB.haveFile)
                        {
                            FileDownload_FileReferenceDBs.Add(new FileDownload_FileReferenceDB(fileReferenceDB));
                        }
                    }
                }
            }

        }


        //
        // Command buttons
        //
        public ICommand EditButtonPressed
        {
            get
            {
                // Has no CommandHandlerIsRunning guard, so a double tap can start two navigations.
                // It uses the current weedObservation, which after Copy As New is the copy.
                return new Command<object>(async Tag =>
                {

                    // Display the Edit Observation screen
                    await navigationState.navigationCoordinator.DisplayEditObservationScreen2(weedObservation.weedObservationID);

                });
            }
        }

        public ICommand CopyAsNewButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    // The flag is not cleared if CopyAsNew or the navigation throws, and later
                    // taps would then return here.
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }
                    CommandHandlerIsRunning = true;

                    // Create an observation with the same parameters as this one
                    WeedObservationDB newWeedObservationDB = WeedObservationDB_Manager.CopyAsNew(weedObservation, _UserID, _FarmContactDB);
                    // Subscribers are notified with this view model as the sender. This happens
                    // before the field switches to the new record.
                    MessagingCenter.Send<WeedObservationViewOnly_ViewModel>(this, "CopyAsNewInvoked");
                    // Switching the field before RefreshData makes the refresh reload the copy by
                    // its ID, so this screen shows the copy before the edit screen opens.
                    weedObservation = newWeedObservationDB;
                    RefreshData();
                    await navigationState.navigationCoordinator.DisplayEditObservationScreen2(newWeedObservationDB.weedObservationID);
                    // Cleared only after the awaited navigation finishes, so taps during the
                    // screen change are ignored.
                    CommandHandlerIsRunning = false;
                });
            }
        }

    }

    //------------------------
    //
    //  Support classes
    //
    //------------------------


    public class CommentImageCell
    {
        /// <summary>
        /// RefreshData sets this to a list that may be empty. Entries are either a local file path
        /// or a placeholder that needs a download.
        /// </summary>
        public List<ImageData> cellImages { get; set; }
        /// <summary>
        /// Stays null when the note's text is empty.
        /// </summary>
        public string comment { get; set; }
        public Object Tag { get; set; }
    }
}

/*
 * Two view models for VR zone observations. VRZoneObservationList_ViewModel fetches the farm's
 * observations and shows one lazily loaded cell per observation, in stored order or by field name.
 * A cell press passes the observation to the view-only screen. VRZoneObservationViewOnly_ViewModel
 * reloads that observation by ID on each refresh and fills the base class's field name, crop
 * variety, creator, date and zone detail values. It also shows the field picture, either from its
 * local file or as a placeholder marked for download. Image presses open the image or PDF screen,
 * or start a download of every valid zone and field file when the picture is not local.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Windows.Input;
using System.IO;
using MiveNex;
using System.Collections.Generic;
using BelroVan.ViewModels;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class VRZoneObservationList_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;
        FieldDB _FieldDB;
        /// <summary>
        /// Starts as Date and is switched by SortButtonPressed; GetVRZones reads it on each
        /// RefreshData.
        /// </summary>
        VRZoneList_SortOrder _SortOrder;

        string sortButtonText;
        public string ScreenTitle { get { return "VR Zones"; } }

        /// <summary>
        /// The button shows the order a press will switch to, not the order in use, so Date order
        /// shows "Sort By: Field".
        /// </summary>
        public string SortButtonText
        {
            get { return sortButtonText; }
            set
            {
                sortButtonText = value;
                OnPropertyChanged("SortButtonText");
            }
        }

        public VRZoneObservationList_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _FarmDB = navigationState.theFarm;
            _SortOrder = VRZoneList_SortOrder.Date;
            SortButtonText = "Sort By: Field";
        }

        public override void RefreshData()
        {
            bool alternate = false;
            // Cleared first so each refresh rebuilds the whole list instead of appending to it.
            _cells.Clear();
            List<VRZoneObservationDB> vrZoneList = GetVRZones(_SortOrder);

            // GetVRZones returns null when the fetch or pairing throws, so this guard leaves an
            // empty list on failure.
            if (vrZoneList != null && vrZoneList.Count > 0)
            {
                foreach (VRZoneObservationDB observationDB in vrZoneList)
                {
                    CRCell_LabelAndFourValueFourLine labelAndFourValueFourLine = new CRCell_LabelAndFourValueFourLine();
                    // Each cell's text comes from a lazy loader keyed on the observation ID, and
                    // Reload is called right away so the cell has content when added.
                    labelAndFourValueFourLine.lazyLoader = new CRCell_LazyLoader_VRZoneObservationListCell(observationDB.vrZoneObservationID);
                    labelAndFourValueFourLine.lazyLoader.Reload();
                    // The tag is the whole observation, which CellPressed casts back and forwards
                    // to the view-only screen.
                    labelAndFourValueFourLine.Tag = observationDB;
                    labelAndFourValueFourLine.BGColor = CRCell_Color.LightGrey;
                    labelAndFourValueFourLine.ShowAccessory = true;
                    labelAndFourValueFourLine.ShowSeparator = true;
                    _cells.Add(labelAndFourValueFourLine);
                    alternate = !alternate;
                }
            }
        }


        /// <summary>
        /// Returns the VR zone observations of the farm in the given sort order.
        /// </summary>
        private List<VRZoneObservationDB> GetVRZones(VRZoneList_SortOrder sortOrder)
        {
            // Stays null unless a list is assigned below, and that null is what the caller sees
            // when an exception comes first.
            List<VRZoneObservationDB> returnPlantingList = null;
            List<VRZoneObservationDB> vrZonelist = null;
            try
            {
                //Get the VR zone observations of the farm
                vrZonelist = FarmDB_Manager.getVRZones(_FarmDB, Global.navigationState.userDatabase);
                //pair each observation with its FieldDB object
                List<VRZoneObservationObject> cropPlantingObjectList = new List<VRZoneObservationObject>();
                foreach (VRZoneObservationDB observationDB in vrZonelist)
                {
                    VRZoneObservationObject vrZoneObservationObject = new VRZoneObservationObject();
                    vrZoneObservationObject.vrZoneObservationDB = observationDB;
                    // Field lookup per observation, used only as the sort key for the field name
                    // order.
                    vrZoneObservationObject.fieldDB = FieldDB_Manager.getField(observationDB.fieldID);
                    cropPlantingObjectList.Add(vrZoneObservationObject);
                }

                //sort the observations depending on the sort order selected
                if (sortOrder.Equals(VRZoneList_SortOrder.FieldName))
                {
                    returnPlantingList = new List<VRZoneObservationDB>();
                    // Alphabetical by field name; within one field, newest observation first by
                    // descending ticks. For example, two observations of field "A" with ticks 200
                    // and 100 come out 200 then 100, ahead of any observation of field "B".
                    foreach (VRZoneObservationObject o in cropPlantingObjectList.OrderBy((obs) => obs.fieldDB.fieldName).ThenByDescending((obs) => obs.vrZoneObservationDB.observationDateTicks))
                    {
                        returnPlantingList.Add(o.vrZoneObservationDB);
                    }
                }
                else
                {
                    // Date order returns the manager's list unchanged, so the date order is
                    // whatever order getVRZones produces.
                    returnPlantingList = vrZonelist;
                }
            }
            catch (Exception exc)
            {
                System.Console.WriteLine("Exception in VRZoneList_ViewModel.GetVRZones(): " + exc.Message);
            }
            return returnPlantingList;
        }

        /// <summary>
        /// Each read of the property creates a new Command; the argument is the tag of the pressed
        /// cell.
        /// </summary>
        public ICommand CellPressed
        {
            get
            {
                return new Command<object>((tag) =>
                {
                    // A tag of any other type makes this cast throw; a null tag passes the cast
                    // and is ignored by the check below.
                    VRZoneObservationDB observationDB = (VRZoneObservationDB)tag;
                    if (observationDB != null)
                    {
                        navigationState.navigationCoordinator.DisplayVRZoneObservationViewOnlyScreen(observationDB);
                    }
                });
            }
        }

        public ICommand AddButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Opens the observation screen with the empty GUID string as ID and true,
                    // whereas EditButtonPressed passes a real ID with false.
                    navigationState.navigationCoordinator.DisplayVRZoneObservationScreen(Guid.Empty.ToString(), true);
                });
            }
        }

        public ICommand SortButtonPressed
        {
            get
            {
                // Only the order field and button text change here; the list is re-sorted when
                // RefreshData next calls GetVRZones.
                return new Command(() =>
                {
                    if (_SortOrder.Equals(VRZoneList_SortOrder.Date))
                    {
                        _SortOrder = VRZoneList_SortOrder.FieldName;
                        SortButtonText = "Sort By: Date";
                    }
                    else
                    {
                        _SortOrder = VRZoneList_SortOrder.Date;
                        SortButtonText = "Sort By: Field";
                    }
                });
            }
        }
    }

    public class VRZoneObservationViewOnly_ViewModel : Observation_ViewModel
    {
        public VRZoneObservationDB vrZoneObservation;
        /// <summary>
        /// Holds the observation passed in at construction; RefreshData re-reads it on every
        /// refresh.
        /// </summary>
        VRZoneObservation_ViewOnly_Args args;

        string _fieldName;

        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                _fieldName = value;
                OnPropertyChanged("FieldName");
            }
        }

        private ImageData _fieldObservationImage;
        public ImageData FieldObservationImage
        {
            get { return _fieldObservationImage; }
            set
            {
                _fieldObservationImage = value;
                OnPropertyChanged("FieldObservationImage");
            }
        }

        private string notes;
        public string Notes
        {
            get { return notes; }
            set
            {
                notes = value;
                OnPropertyChanged("Notes");
            }
        }

        public VRZoneObservationViewOnly_ViewModel(NavigationState navigationState, VRZoneObservation_ViewOnly_Args _args) : base(navigationState)
        {
            args = _args;
        }

        public string ScreenTitle { get { return "View Observation"; } }

        public override void RefreshData()
        {
            // Clears the base class's variety and zone detail collections so a repeated refresh
            // does not duplicate their entries.
            CropVarietyName.Clear();
            ZoneDetails.Clear();

            if (args != null)
            {
                vrZoneObservation = args.vrZoneObservationDB;
            }
            else
            {
                vrZoneObservation = null;
            }

            if (vrZoneObservation != null)
            {
                // Reloads the record by ID so the screen shows the stored version rather than the
                // copy in the args; a null result falls through to the Back branch.
                vrZoneObservation = VRZoneObservationDB_Manager.getVRZoneObservation(vrZoneObservation.vrZoneObservationID);
            }
            if (vrZoneObservation != null)
            {
                FieldDB zoneObservationField = VRZoneObservationDB_Manager.getField(vrZoneObservation);
                FieldName = zoneObservationField.fieldName;

                // Adds one entry per variety of the observation's crop planting, holding just that
                // variety's name.
                foreach (CropPlantingVarietyDB v in CropPlantingDB_Manager.CropPlantingVarieties(VRZoneObservationDB_Manager.getCropPlanting(vrZoneObservation)))
                {
                    string cropVarietyText = "";
                    string s = v.cropVarietyName;
                    cropVarietyText += s;
                    CropVarietyName.Add(cropVarietyText);
                }

                string createdBy = VRZoneObservationDB_Manager.getVRZoneObservationCreator(vrZoneObservation);
                // The stored ticks are turned back into a DateTime before formatting.
                CreatedDateCell = ObvaTraDateTime.toObvaTraDateString(new DateTime(vrZoneObservation.observationDateTicks));
                // An empty creator leaves CreatedByCell as it was instead of blanking it.
                if (createdBy != "")
                {
                    CreatedByCell = createdBy;
                }

                // Header row with an empty value, followed by one row per zone pair through the
                // base class helper.
                ZoneDetails.Add(new ObservationDetails { Label = "Zone", Value = "" });

                AddZoneObservationDetail("1-2", vrZoneObservation.fileReferenceIDZone1, "Zone1");
                AddZoneObservationDetail("3-4", vrZoneObservation.fileReferenceIDZone2, "Zone2");
                AddZoneObservationDetail("5-6", vrZoneObservation.fileReferenceIDZone3, "Zone3");
                AddZoneObservationDetail("7-8", vrZoneObservation.fileReferenceIDZone4, "Zone4");
                AddZoneObservationDetail("9-10", vrZoneObservation.fileReferenceIDZone5, "Zone5");

                // The field picture is set only when the reference exists and is not the empty
                // GUID; otherwise FieldObservationImage keeps its previous value.
                FileReferenceDB fileRef = FileReferenceDB_Manager.getFileReference(vrZoneObservation.fileReferenceIDField);
                if (fileRef != null)
                {
                    if (fileRef.fileReferenceID != Guid.Empty.ToString())
                    {
                        string fileName = FileReferenceDB_Manager.LocalFileName(fileRef);
                        string extension = System.IO.Path.GetExtension(fileName);
                        // The local file is used directly only if it exists and is a .bmp, .jpg or
                        // .pdf. Anything else gets the "Image1Missing" placeholder with
                        // NeedsDownload set, which onImagePressed turns into a download.
                        if (File.Exists(fileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
                        {
                            FieldObservationImage = new BelroVan.ViewModels.ImageData { displayImage = fileName, NeedsDownload = false, fileReferenceDB = fileRef };
                        }
                        else
                        {
                            FieldObservationImage = new BelroVan.ViewModels.ImageData { displayImage = ImageSource.FromFile("Image1Missing"), NeedsDownload = true, fileReferenceDB = fileRef };
                        }
                    }
                }

                Notes = vrZoneObservation.notes;
            }
            else
            {
                // When the observation is missing, nothing is shown; the event is logged if a
                // logger exists and the screen navigates back.
                var crLogger2 = Global.Logger;
                crLogger2?.LogInformation("VRZoneObservationViewOnly_ViewModel: ReloadData VRZoneObservationDB does not exist");
                navigationState.navigationCoordinator.Back();
            }
        }

        private string GetImageLocalFileName(string fileRefID)
        {
            string fileName = "";

            if (!(string.IsNullOrEmpty(fileRefID) || fileRefID.Equals(System.Guid.Empty.ToString())))
            {
                fileName = FileReferenceDB_Manager.LocalFileName(FileReferenceDB_Manager.getFileReference(fileRefID));
            }
            return fileName;
        }

        /// <summary>
        /// Returns true unless a non-empty name points to a file that does not exist; null or empty
        /// names are skipped, and an empty list gives true.
        /// </summary>
        private bool imageFilesExist(List<string> fileNames)
        {
            bool fileExists = true;
            foreach (string fileName in fileNames)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    if (!File.Exists(fileName))
                    {
                        fileExists = false;
                    }
                }
            }
            return fileExists;
        }

        void onImageDownloadPressed(Object Tag)
        {
            DownloadAllFiles();
        }

        /// <summary>
        /// A reference counts as valid only when it is neither null, empty, nor the empty GUID
        /// string.
        /// </summary>
        bool IsValidFileReference(string fileReferenceId)
        {
            bool returnBool = false;
            if (!string.IsNullOrEmpty(fileReferenceId))
            {
                if (!(fileReferenceId == Guid.Empty.ToString()))
                {
                    returnBool = true;
                }
            }
            return returnBool;
        }

        /// <summary>
        /// Gathers every valid file reference of the observation, the five zones and then the
        /// field, each labelled for the download screen. It reads vrZoneObservation, so RefreshData
        /// must have set it first.
        /// </summary>
        void DownloadAllFiles()
        {
            List<FileDownload_FileReferenceDB> fileReferenceFileNames = new List<FileDownload_FileReferenceDB>();

            if (IsValidFileReference(vrZoneObservation.fileReferenceIDZone1))
            {
                var fileReferenceDB = FileReferenceDB_Manager.getFileReference(vrZoneObservation.fileReferenceIDZone1);
                // An ID that passes the check but has no stored reference is left out.
                if (fileReferenceDB != null)
                {
                    fileReferenceFileNames.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone1 Image"));
                }
            }

            if (IsValidFileReference(vrZoneObservation.fileReferenceIDZone2))
            {
                var fileReferenceDB = FileReferenceDB_Manager.getFileReference(vrZoneObservation.fileReferenceIDZone2);
                if (fileReferenceDB != null)
                {
                    fileReferenceFileNames.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone2 Image"));
                }
            }

            if (IsValidFileReference(vrZoneObservation.fileReferenceIDZone3))
            {
                var fileReferenceDB = FileReferenceDB_Manager.getFileReference(vrZoneObservation.fileReferenceIDZone3);
                if (fileReferenceDB != null)
                {
                    fileReferenceFileNames.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone3 Image"));
                }
            }

            if (IsValidFileReference(vrZoneObservation.fileReferenceIDZone4))
            {
                var fileReferenceDB = FileReferenceDB_Manager.getFileReference(vrZoneObservation.fileReferenceIDZone4);
                if (fileReferenceDB != null)
                {
                    fileReferenceFileNames.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone4 Image"));
                }
            }

            if (IsValidFileReference(vrZoneObservation.fileReferenceIDZone5))
            {
                var fileReferenceDB = FileReferenceDB_Manager.getFileReference(vrZoneObservation.fileReferenceIDZone5);
                if (fileReferenceDB != null)
                {
                    fileReferenceFileNames.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Zone5 Image"));
                }
            }

            if (IsValidFileReference(vrZoneObservation.fileReferenceIDField))
            {
                var fileReferenceDB = FileReferenceDB_Manager.getFileReference(vrZoneObservation.fileReferenceIDField);
                if (fileReferenceDB != null)
                {
                    fileReferenceFileNames.Add(new FileDownload_FileReferenceDB(fileReferenceDB, "Field Image"));
                }
            }


            // The download screen opens only when at least one file was found.
            if (fileReferenceFileNames.Count > 0)
            {
                this.navigationState.navigationCoordinator.DisplayFileDownloadScreen(fileReferenceFileNames);
            }
        }

        /// <summary>
        /// Opens the zone pictures screen only when the tag is an observation; other tags do
        /// nothing.
        /// </summary>
        void onZonePicsCellPressed(Object Tag)
        {
            if (Tag is VRZoneObservationDB)
            {
                VRZoneObservationDB vrDB = Tag as VRZoneObservationDB;

                this.navigationState.navigationCoordinator.DisplayVRZoneObservationZoneImageScreen(vrDB);
            }
        }

        /// <summary>
        /// A string tag is a local file path, shown on the image screen titled "Map".
        /// </summary>
        void onMapPressed(Object Tag)
        {
            if (Tag is string)
            {
                string fileName = Tag as String;
                this.navigationState.navigationCoordinator.DisplayImageScreen(fileName, "Map");
            }
        }

        /// <summary>
        /// Handles two kinds of tag. A string is a local path: .bmp and .jpg open the image screen,
        /// .pdf opens the PDF screen, and a missing file or any other extension does nothing. An
        /// ImageData tag either starts a download of all of the observation's files or, when
        /// already local, is resolved to its path again and routed by extension in the same way.
        /// </summary>
        public ICommand onImagePressed
        {
            get
            {
                return new Command<Object>((Tag) =>
                {
                    if (Tag is string)
                    {
                        string fileName = Tag as String;
                        string extension = System.IO.Path.GetExtension(fileName);
                        if (File.Exists(fileName))
                        {
                            if (extension == ".bmp" || extension == ".jpg")
                            {
                                this.navigationState.navigationCoordinator.DisplayImageScreen(fileName, "Image");
                            }
                            else if (extension == ".pdf")
                            {
                                this.navigationState.navigationCoordinator.DisplayPDFScreen(fileName);
                            }
                        }
                    }
                    else if (Tag is BelroVan.ViewModels.ImageData)
                    {
                        BelroVan.ViewModels.ImageData iData = Tag as BelroVan.ViewModels.ImageData;
                        if (iData != null)
                        {
                            if (iData.NeedsDownload)
                            {
                                // Downloads every valid zone and field file, not only the one that
                                // was pressed.
                                DownloadAllFiles();
                            }
                            else
                            {
                                // The path is derived again from the file reference instead of
                                // trusting displayImage, and the file is checked again before
                                // opening.
                                String fileName = FileReferenceDB_Manager.LocalFileName(iData.fileReferenceDB);

                                string extension = System.IO.Path.GetExtension(fileName);
                                if (File.Exists(fileName))
                                {
                                    if (extension == ".bmp" || extension == ".jpg")
                                    {
                                        this.navigationState.navigationCoordinator.DisplayImageScreen(fileName, "Image");
                                    }
                                    else if (extension == ".pdf")
                                    {
                                        this.navigationState.navigationCoordinator.DisplayPDFScreen(fileName);
                                    }
                                }
                            }
                        }
                    }
                });
            }
        }

        public ICommand EditButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Opens the observation screen for editing this record by ID; it reads
                    // vrZoneObservation, which RefreshData sets.
                    this.navigationState.navigationCoordinator.DisplayVRZoneObservationScreen(vrZoneObservation.vrZoneObservationID, false);
                });
            }
        }
    }
}

/*
 * Shows one stored plant stand observation read-only and offers an Edit button. RefreshData
 * reloads the record by ID from the user database. It then fills the inherited header cells, the
 * average cell, the notes, a ZoneDetails list of a unit row followed by five zone rows, and
 * FieldImage; if the record is gone it navigates back instead. Images found on disk with a .bmp,
 * .jpg or .pdf extension are shown directly, and the rest get a placeholder marked NeedsDownload.
 * Tapping an image opens the matching viewer, or, for a placeholder, gathers every image reference
 * of the record whose file the device lacks and opens the download screen. All of these share the
 * record in plantStandObservation, which must come through the constructor args before RefreshData
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Input;

using Microsoft.Extensions.Logging;
using Xamarin.Forms;
using BelroVan.Services;

namespace BelroVan.ViewModels
{
    public class PlantStandObservationViewOnly_ViewModel : Observation_ViewModel
    {
        /// <summary>
        /// Set from the constructor args and replaced by the reloaded copy on each RefreshData.
        /// RefreshData sets it to null when the record no longer exists, just before navigating
        /// back. DownloadAllImages and EditButtonPressed dereference it.
        /// </summary>
        public PlantStandObservationDB plantStandObservation;

        /// <summary>
        /// True while EditButtonPressed awaits navigation to the edit screen, so the view can
        /// reflect the pending navigation.
        /// </summary>
        private bool _isLoadingEdit;
        public bool IsLoadingEdit
        {
            get { return _isLoadingEdit; }
            set
            {
                _isLoadingEdit = value;
                OnPropertyChanged("IsLoadingEdit");
            }
        }

        /// <summary>
        /// Label text for the average row, built in RefreshData from the record's plantStandUnit; a
        /// unit u gives "Average (u)".
        /// </summary>
        private string zonePlantStandAvgCell;
        public string ZonePlantStandAvgCell
        {
            get { return this.zonePlantStandAvgCell; }
            set
            {
                this.zonePlantStandAvgCell = value;
                OnPropertyChanged("ZonePlantStandAvgCell");
            }
        }

        /// <summary>
        /// The average is formatted with "0.#" in the invariant culture: at most one decimal, no
        /// trailing zero and '.' as separator, so 12.34 shows as "12.3" and 7 as "7".
        /// </summary>
        private string zonePlantStandAvgCellValue;
        public string ZonePlantStandAvgCellValue
        {
            get { return this.zonePlantStandAvgCellValue; }
            set
            {
                this.zonePlantStandAvgCellValue = value;
                OnPropertyChanged("ZonePlantStandAvgCellValue");
            }
        }

        private string notes;
        public string Notes
        {
            get { return this.notes; }
            set
            {
                this.notes = value;
                OnPropertyChanged("Notes");
            }
        }

        public string ScreenTitle
        {
            get { return "View Observation"; }
        }

        /// <summary>
        /// This ImageData property hides the inherited ImageSource FieldImage of the same name.
        /// Code holding an Observation_ViewModel reference sees the base property, which this class
        /// never sets. This one stays null until RefreshData finds a usable field image reference,
        /// and a later refresh that finds none leaves it as it was.
        /// </summary>
        private ImageData fieldImage;
        public ImageData FieldImage
        {
            get
            {
                return fieldImage;
            }
            set
            {
                fieldImage = value;
                OnPropertyChanged("FieldImage");
            }
        }

        /// <summary>
        /// Always true, whether or not FieldImage was set.
        /// </summary>
        public bool ShowFieldImage
        {
            get { return true; }
        }

        /// <summary>
        /// A null args leaves plantStandObservation null. RefreshData reads its ID, so a record
        /// must be supplied before the screen refreshes.
        /// </summary>
        public PlantStandObservationViewOnly_ViewModel(NavigationState navigationState, PlantStandObservation_ViewOnly_Args args) : base(navigationState)
        {
            RightButtonText = BelroVan.ResX.AppResources.ButtonText_Edit;
            RightButtonVisible = true;

            if (args != null)
            {
                plantStandObservation = args.plantStandObservationDB;
            }

            IsLoadingEdit = false;
        }

        /// <summary>
        /// Rebuilds the screen from the database. The collections are cleared first so that
        /// repeated refreshes, such as after a sync, do not append duplicate rows. ZoneDetails ends
        /// with six entries in this order: the unit row, then zones 1-2, 3-4, 5-6, 7-8 and 9-10.
        /// These map to plantStandZone1 to plantStandZone5 and fileReferenceIDZone1 to
        /// fileReferenceIDZone5.
        /// </summary>
        public override async void RefreshData()
        {
            //reset viewmodel state
            ZoneDetails.Clear();
            CropVarietyName.Clear();

            //reload the table data related to the plant stand observation record in case that data was updated after a sync
            this.plantStandObservation = PlantStandObservationDB_Manager.getPlantStandObservation(this.plantStandObservation.plantStandObservationID, this.navigationState.userDatabase);
            // A null result means the record is no longer in this user database. The else branch
            // logs, navigates back and leaves the cleared collections empty.
            if (this.plantStandObservation != null)
            {
                this.FieldDB = PlantStandObservationDB_Manager.getField(this.plantStandObservation);
                CropPlantingDB tmpCropPlant = PlantStandObservationDB_Manager.getCropPlanting(this.plantStandObservation);
                // List of all CropPlantingVariety for the CropPlanting (Station Cell)
                var tmpCropPlantingVarieties = CropPlantingDB_Manager.CropPlantingVarieties(tmpCropPlant);
                // layout the CropPlantingVariety objects  => Station Cell

                foreach (CropPlantingVarietyDB cpv in tmpCropPlantingVarieties)
                {
                    // One entry per variety of the observation's crop planting, in the order
                    // CropPlantingVarieties returns them.
                    this.CropVarietyName.Add(cpv.cropVarietyName);
                }

                // observationDateTicks is read as a DateTime tick count before formatting.
                this.CreatedDateCell = ObvaTraDateTime.toObvaTraDateString(new DateTime(this.plantStandObservation.observationDateTicks));
                this.CreatedByCell = PlantStandObservationDB_Manager.getPlantStandObservationCreator(this.plantStandObservation);
                this.ZonePlantStandAvgCell = "Average (" + this.plantStandObservation.plantStandUnit + ")";
                this.ZonePlantStandAvgCellValue = this.plantStandObservation.plantStandAvg.ToString("0.#", CultureInfo.InvariantCulture);

                this.Notes = this.plantStandObservation.notes;

                // This first row shows the unit and has no image, since a new ObservationDetails
                // starts with HasImage false.
                ZoneDetails.Add(new ObservationDetails() { Label = "Zone", Value = this.plantStandObservation.plantStandUnit });

                // Zone 1-2
                ObservationDetails od = new ObservationDetails();
                // Each zone row repeats the image resolution of AddZoneObservationDetail but also
                // sets Value, which that method does not. Tag is left null and no ObservationCount
                // callback is attached.
                od.Label = "1-2";
                od.Value = this.plantStandObservation.plantStandZone1.ToString("0.#", CultureInfo.InvariantCulture);

                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(this.plantStandObservation.fileReferenceIDZone1);
                // A missing reference, or an all-zero fileReferenceID, hides the image control.
                // Otherwise HasImage is true and the row gets exactly one ImageData.
                if (tmpFileRef != null && tmpFileRef.fileReferenceID != Guid.Empty.ToString())
                {
                    string tmpFileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef);
                    string extension = Path.GetExtension(tmpFileName);

                    od.HasImage = true;

                    // The extension test is case-sensitive. An existing ".JPG" file still gets the
                    // placeholder, as does any file not yet on disk.
                    if (File.Exists(tmpFileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
                    {
                        // The path string converts implicitly to a Xamarin.Forms ImageSource.
                        // NeedsDownload false tells onImagePressed to open the file directly.
                        od.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = tmpFileName,
                                NeedsDownload = false,
                                fileReferenceDB = tmpFileRef
                            }
                        );

                    }
                    else
                    {
                        // Placeholder: NeedsDownload true makes a tap run DownloadAllImages, which
                        // works from the record's reference IDs.
                        od.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = ImageSource.FromFile("Image1Missing"),
                                NeedsDownload = true,
                                fileReferenceDB = tmpFileRef
                            }
                        );
                    }
                }
                else // hide the control
                {
                    od.HasImage = false;
                }

                ZoneDetails.Add(od);

                // Zone 3-4
                ObservationDetails od2 = new ObservationDetails();
                // Same steps as zone 1-2, using plantStandZone2 and fileReferenceIDZone2.
                od2.Label = "3-4";
                od2.Value = this.plantStandObservation.plantStandZone2.ToString("0.#", CultureInfo.InvariantCulture);

                FileReferenceDB tmpFileRef2 = FileReferenceDB_Manager.getFileReference(this.plantStandObservation.fileReferenceIDZone2);
                if (tmpFileRef2 != null && tmpFileRef2.fileReferenceID != Guid.Empty.ToString())
                {
                    string tmpFileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef2);
                    string extension = Path.GetExtension(tmpFileName);

                    od2.HasImage = true;

                    if (File.Exists(tmpFileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
                    {
                        od2.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = tmpFileName,
                                NeedsDownload = false,
                                fileReferenceDB = tmpFileRef2
                            }
                        );

                    }
                    else
                    {
                        od2.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = ImageSource.FromFile("Image1Missing"),
                                NeedsDownload = true,
                                fileReferenceDB = tmpFileRef2
                            }
                        );
                    }
                }
                else // hide the control
                {
                    od2.HasImage = false;
                }
                ZoneDetails.Add(od2);

                // Zone 5-6
                ObservationDetails od3 = new ObservationDetails();
                // Same steps, using plantStandZone3 and fileReferenceIDZone3.
                od3.Label = "5-6";
                od3.Value = this.plantStandObservation.plantStandZone3.ToString("0.#", CultureInfo.InvariantCulture);

                FileReferenceDB tmpFileRef3 = FileReferenceDB_Manager.getFileReference(this.plantStandObservation.fileReferenceIDZone3);
                if (tmpFileRef3 != null && tmpFileRef3.fileReferenceID != Guid.Empty.ToString())
                {
                    string tmpFileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef3);
                    string extension = Path.GetExtension(tmpFileName);
                    od3.HasImage = true;

                    if (File.Exists(tmpFileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
                    {
                        od3.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = tmpFileName,
                                NeedsDownload = false,
                                fileReferenceDB = tmpFileRef3
                            }
                        );

                    }
                    else
                    {
                        od3.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = ImageSource.FromFile("Image1Missing"),
                                NeedsDownload = true,
                                fileReferenceDB = tmpFileRef3
                            }
                        );
                    }
                }
                else // hide the control
                {
                    od3.HasImage = false;
                }
                
                ZoneDetails.Add(od3);

                // Zone 7-8
                ObservationDetails od4 = new ObservationDetails();
                // Same steps, using plantStandZone4 and fileReferenceIDZone4.
                od4.Label = "7-8";
                od4.Value = this.plantStandObservation.plantStandZone4.ToString("0.#", CultureInfo.InvariantCulture);

                FileReferenceDB tmpFileRef4 = FileReferenceDB_Manager.getFileReference(this.plantStandObservation.fileReferenceIDZone4);
                if (tmpFileRef4 != null && tmpFileRef4.fileReferenceID != Guid.Empty.ToString())
                {
                    string tmpFileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef4);
                    string extension = Path.GetExtension(tmpFileName);
                    od4.HasImage = true;

                    if (File.Exists(tmpFileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
                    {
                        od4.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = tmpFileName,
                                NeedsDownload = false,
                                fileReferenceDB = tmpFileRef4
                            }
                        );

                    }
                    else
                    {
                        od4.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = ImageSource.FromFile("Image1Missing"),
                                NeedsDownload = true,
                                fileReferenceDB = tmpFileRef4
                            }
                        );
                    }
                }
                else // hide the control
                {
                    od4.HasImage = false;
                }
                
                ZoneDetails.Add(od4);

                // Zone 9-10
                ObservationDetails od5 = new ObservationDetails();
                // Same steps, using plantStandZone5 and fileReferenceIDZone5.
                od5.Label = "9-10";
                od5.Value = this.plantStandObservation.plantStandZone5.ToString("0.#", CultureInfo.InvariantCulture);

                FileReferenceDB tmpFileRef5 = FileReferenceDB_Manager.getFileReference(this.plantStandObservation.fileReferenceIDZone5);
                if (tmpFileRef5 != null && tmpFileRef5.fileReferenceID != Guid.Empty.ToString())
                {
                    string tmpFileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef5);
                    string extension = Path.GetExtension(tmpFileName);
                    od5.HasImage = true;

                    if (File.Exists(tmpFileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
                    {
                        od5.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = tmpFileName,
                                NeedsDownload = false,
                                fileReferenceDB = tmpFileRef5
                            }
                        );

                    }
                    else
                    {
                        od5.ImageSet.Add(
                            new ImageData()
                            {
                                displayImage = ImageSource.FromFile("Image1Missing"),
                                NeedsDownload = true,
                                fileReferenceDB = tmpFileRef5
                            }
                        );
                    }
                }
                else // hide the control
                {
                    od5.HasImage = false;
                }
                
                ZoneDetails.Add(od5);

                // Field Image
                FileReferenceDB tmpFieldImageFileRef = FileReferenceDB_Manager.getFileReference(this.plantStandObservation.fileReferenceIDField);
                // Unlike the zone rows there is no HasImage flag here. With no usable reference,
                // FieldImage keeps its earlier value, which is null on first load.
                if (tmpFieldImageFileRef != null && tmpFieldImageFileRef.fileReferenceID != Guid.Empty.ToString())
                {
                    string fileName = FileReferenceDB_Manager.LocalFileName(tmpFieldImageFileRef);
                    string extension = Path.GetExtension(fileName);

                    if (File.Exists(fileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
                    {
                        // An existing .bmp, .jpg or .pdf file is shown directly; any other case
                        // falls to the placeholder below.
                        FieldImage =
                            new ImageData()
                            {
                                displayImage = fileName,
                                NeedsDownload = false,
                                fileReferenceDB = tmpFieldImageFileRef
                            };
                    }
                    else
                    {
                        FieldImage =
                            new ImageData()
                            {
                                displayImage = ImageSource.FromFile("Image1Missing"),
                                NeedsDownload = true,
                                fileReferenceDB = tmpFieldImageFileRef
                            };
                    }
                }
                
            }
            else
            {
                ((ILogger)Global.Logger)?.LogInformation("PlantStandObservationViewOnly_ViewModel: ReloadData PlantStandObservationDB does not exist");
                // Leaves the screen after logging because there is nothing to show.
                this.navigationState.navigationCoordinator.Back();
                return;
            }
        }

        /// <summary>
        /// Returns the local path for a file reference ID. It returns "" when the ID is null, empty
        /// or the all-zero Guid string, or when no reference is found. The path is not checked for
        /// existence.
        /// </summary>
        private string GetImageLocalFileName(string fileRefID)
        {
            string absoluteFileName = "";
            if (!string.IsNullOrEmpty(fileRefID) && !fileRefID.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(fileRefID);
                if (tmpFileRef != null)
                {
                    absoluteFileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef);
                }
            }
            return absoluteFileName;
        }

        /// <summary>
        /// Returns false if any non-empty name is missing on disk. Empty names are skipped, so an
        /// empty list, or one holding only empty names, gives true. The loop checks every name
        /// rather than stopping at the first missing file.
        /// </summary>
        private bool imageFilesExist(List<string> fileNames)
        {
            bool allFilesExist = true;
            foreach (var filename in fileNames)
            {
                if (!string.IsNullOrEmpty(filename) && !File.Exists(filename))
                {
                    allFilesExist = false;
                }
            }
            return allFilesExist;
        }

        // Download all images that the user can see that are not already on the device
        private void DownloadAllImages()
        {
            // The five zone references and then the field reference are checked in that order. IDs
            // that are null, empty or the all-zero Guid string are skipped. A reference is queued
            // only when its haveFile flag is false, not by testing the disk.
            List<FileDownload_FileReferenceDB> imagesToDownload = new List<FileDownload_FileReferenceDB>();

            // Local alias of the shared record for the checks below.
            PlantStandObservationDB tmpData = plantStandObservation;

            if (!string.IsNullOrEmpty(tmpData.fileReferenceIDZone1) && !tmpData.fileReferenceIDZone1.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(tmpData.fileReferenceIDZone1);
                if (!tmpFileRef.haveFile)
                {
                    // The download labels number the zones 1 to 5, unlike the "1-2" style labels
                    // shown in the rows.
                    imagesToDownload.Add(new FileDownload_FileReferenceDB(tmpFileRef, "Zone 1 Image"));
                }
            }

            if (!string.IsNullOrEmpty(tmpData.fileReferenceIDZone2) && !tmpData.fileReferenceIDZone2.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(tmpData.fileReferenceIDZone2);
                if (!tmpFileRef.haveFile)
                {
                    imagesToDownload.Add(new FileDownload_FileReferenceDB(tmpFileRef, "Zone 2 Image"));
                }
            }

            if (!string.IsNullOrEmpty(tmpData.fileReferenceIDZone3) && !tmpData.fileReferenceIDZone3.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(tmpData.fileReferenceIDZone3);
                if (!tmpFileRef.haveFile)
                {
                    imagesToDownload.Add(new FileDownload_FileReferenceDB(tmpFileRef, "Zone 3 Image"));
                }
            }

            if (!string.IsNullOrEmpty(tmpData.fileReferenceIDZone4) && !tmpData.fileReferenceIDZone4.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(tmpData.fileReferenceIDZone4);
                if (!tmpFileRef.haveFile)
                {
                    imagesToDownload.Add(new FileDownload_FileReferenceDB(tmpFileRef, "Zone 4 Image"));
                }
            }

            if (!string.IsNullOrEmpty(tmpData.fileReferenceIDZone5) && !tmpData.fileReferenceIDZone5.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(tmpData.fileReferenceIDZone5);
                if (!tmpFileRef.haveFile)
                {
                    imagesToDownload.Add(new FileDownload_FileReferenceDB(tmpFileRef, "Zone 5 Image"));
                }
            }

            if (!string.IsNullOrEmpty(tmpData.fileReferenceIDField) && !tmpData.fileReferenceIDField.Equals("00000000-0000-0000-0000-000000000000"))
            {
                FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(tmpData.fileReferenceIDField);
                if (!tmpFileRef.haveFile)
                {
                    imagesToDownload.Add(new FileDownload_FileReferenceDB(tmpFileRef, "Field Image"));
                }
            }

            // The download screen opens only when at least one image is missing; otherwise nothing
            // happens.
            if (imagesToDownload.Count > 0)
            {
                navigationState.navigationCoordinator.DisplayFileDownloadScreen(imagesToDownload);
            }
        }

        private void onMapPressed(object Tag)
        {

        }

        /// <summary>
        /// Each read of this property builds a new Command. Its parameter is the tapped item, and
        /// anything that is not an ImageData is ignored.
        /// </summary>
        public ICommand onImagePressed
        {
            get
            {
                return new Command<object>((object Tag) =>
                {
                    var imageData = Tag as ImageData;

                    if (imageData != null)
                    {
                        FileReferenceDB tmpFileRef = imageData.fileReferenceDB;

                        // A placeholder tap queues every missing image of the record, not only the
                        // tapped one.
                        if (imageData.NeedsDownload)
                        {
                            DownloadAllImages();
                        }
                        else
                        {
                            // The path is recomputed from the stored reference, because
                            // displayImage holds an ImageSource rather than a path.
                            string fileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef);
                            string extension = Path.GetExtension(fileName);
                            // Images open in the image viewer titled "Image" and PDFs in the PDF
                            // viewer; any other extension does nothing. The comparison is
                            // case-sensitive, like the checks in RefreshData.
                            if (extension == ".bmp" || extension == ".jpg")
                            {
                                navigationState.navigationCoordinator.DisplayImageScreen(fileName, "Image");
                            }
                            else if (extension == ".pdf")
                            {
                                navigationState.navigationCoordinator.DisplayPDFScreen(fileName);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// IsLoadingEdit stays true for the whole awaited navigation to the edit screen for this
        /// record's ID. It is reset only once that await completes.
        /// </summary>
        public ICommand EditButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    IsLoadingEdit = true;
                    await this.navigationState.navigationCoordinator.DisplayPlantStandObservationScreen(plantStandObservation.plantStandObservationID, false, null);
                    IsLoadingEdit = false;
                });
            }
        }
    }

    /// <summary>
    /// Carries the record to open from the caller to the constructor.
    /// </summary>
    public class PlantStandObservation_ViewOnly_Args
    {
        public PlantStandObservationDB plantStandObservationDB { get; set; }
    }
}

/*
 * Backs an edit page for a single farm note. The constructor either creates a new note through
 * NoteObject_Manager or loads a stored NoteDB. It then copies the note's text, category and GPS
 * location into bindable properties, and the text and category setters write any change straight
 * back into NoteObject.note. PictureList is rebuilt from NoteObject.noteFileList by RefreshData,
 * while the take, attach and store photo paths each append a NoteFileDB and a matching PictureList
 * entry together so the two stay in step. Commands save, delete, change category or location and
 * navigate through navigationState.navigationCoordinator, and home and back ask first when
 * NoteObject_Manager reports unsaved changes.
 */
using BelroVan.ViewModels.Notes;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using BelroVan;


namespace CyvaVan.ViewModels
{
    /// <summary>
    /// NoteObject, navigationState, _dataContext, TakePhoto, AttachPicture and DisplayImageFile are
    /// not declared here and come from the base class.
    /// </summary>
    public class XF_EditNotePage_ViewModel : XF_NoteViewModel
    {

        /// <summary>
        /// Page arguments; the constructor reads them to choose between starting a new note and
        /// loading a stored one.
        /// </summary>
        XFEditNote_Args args;
        public XF_EditNotePage_ViewModel(NavigationState navigationState, XFEditNote_Args _args) : base(navigationState)
        {
            args = _args;
            // Location flags start off, and the stored-note branch below turns HasLocation back on
            // only when the note has a GPS location.
            HasLocation = false;
            LocationPermissionGranted = false;
            // PictureList has to exist before either branch or RefreshData runs, since each of
            // them clears it.
            PictureList = new ObservableCollection<NoteImageReference>();
            FileDownloadCommand = new Command(downloadAllFileReferences);

            // CategoryList is filled once here from the farm's note categories.
            CategoryList = new ObservableCollection<string>();
            List<NoteCategoryDB> tempNoteCategoryDBList = NoteCategoryDB_Manager.getFarmNoteCategories();
            List<string> stringList = new List<string>();
            for (int i = 0; i < tempNoteCategoryDBList.Count; i++)
            {
                CategoryList.Add(tempNoteCategoryDBList[i].noteCategoryName);
            }



            isAddingNote = args.addingNewNote;

            if (isAddingNote)
            {
                // Initialises NoteObject as a new note tied to the current farm contact, the farm
                // and args.companyID.
                BelroVan.NoteObject_Manager.CreateNewNote(NoteObject, 2, navigationState.theFarmContact.farmContactID, navigationState.theFarm.farmID, args.companyID);


                // The file list and fields are blanked so the page starts empty, and the NoteText
                // and Category setters also write the empty strings into NoteObject.note.
                NoteObject.noteFileList.Clear();
                NoteText = "";
                Category = "";
                Location = "";
                HasLocation = false;
                PictureList.Clear();
            }
            else
            {
                // Fills NoteObject from the stored record, and the copies into NoteText and
                // Category write the same values back through their setters.
                BelroVan.NoteObject_Manager.LoadFromNoteDB(NoteObject, args.noteDB);
                NoteText = NoteObject.note.noteText;
                Category = NoteObject.note.noteCategory;
                if (NoteObject.gpsLocation != null)
                {
                    // The displayed text is the coordinate string from
                    // GPSLocationDB_Manager.FormatCoordinates.
                    Location = NoteObject.gpsLocation != null ? BelroVan.GPSLocationDB_Manager.FormatCoordinates(NoteObject.gpsLocation) : "";
                    HasLocation = true;
                }
            }
            // Builds PictureList from whatever file links the new or loaded note carries.
            RefreshData();
        }


        bool hasCameraError;
        /// <summary>
        /// Set by StorePhotoAsync to the path of the copied photo, or to null when it is given no
        /// photo.
        /// </summary>
        string PhotoPath;

        bool locationPermissionGranted;
        public bool LocationPermissionGranted
        {
            get { return locationPermissionGranted; }
            set { locationPermissionGranted = value; OnPropertyChanged("LocationPermissionGranted"); }
        }

        ObservableCollection<NoteImageReference> pictureList;
        public ObservableCollection<NoteImageReference> PictureList
        {
            get { return pictureList; }
            set { pictureList = value; OnPropertyChanged("PictureList"); }
        }


        ObservableCollection<string> categoryList;
        public ObservableCollection<string> CategoryList
        {
            get { return categoryList; }
            set { categoryList = value; OnPropertyChanged("CategoryList"); }
        }

        string selectedCategory;
        public string SelectedCategory
        {
            get { return selectedCategory; }
            // Also routes the value through Category, so a picked category lands in
            // NoteObject.note.noteCategory.
            set { selectedCategory = value; Category = value; OnPropertyChanged("SelectedCategory"); }
        }

        string noteText;
        public string NoteText
        {
            get { return noteText; }
            // NoteObject must be non-null when this is set, since the setter writes through to
            // NoteObject.note.
            set { noteText = value; NoteObject.note.noteText = value; OnPropertyChanged("NoteText"); }
        }


        bool hasLocation;
        public bool HasLocation
        {
            get { return hasLocation; }
            set { hasLocation = value; OnPropertyChanged("HasLocation"); }
        }

        bool keepOriginalPictureSizes;
        public bool KeepOriginalPictureSizes
        {
            get { return keepOriginalPictureSizes; }
            set { keepOriginalPictureSizes = value; OnPropertyChanged("KeepOriginalPictureSizes"); }
        }

        string location;
        /// <summary>
        /// Declared with new, so it hides an inherited Location member and code using this type
        /// sees this string instead.
        /// </summary>
        public new string Location
        {
            get { return location; }
            set { location = value; OnPropertyChanged("Location"); }
        }

        string category;
        public string Category
        {
            get { return category; }
            set { category = value; NoteObject.note.noteCategory = value; OnPropertyChanged("Category"); }
        }

        int maxPictureSize = 0;
        int maxPictureWidth = 0;
        int maxPictureHeight = 0;
        const int IMAGEHEIGHT = 200;
        /// <summary>
        /// Taken from args in the constructor, and DeletePhotoCommand only removes pictures when
        /// this is false.
        /// </summary>
        bool isAddingNote = true;

        public Command FileDownloadCommand;

        /// <summary>
        /// Entries are lower case with no dot, which is the form AddNoteFileToList reduces each
        /// extension to.
        /// </summary>
        List<string> validextensions = new List<string>() { "bmp", "jpg", "bmp", "pdf" };
        List<string> validgisextensions = new List<string>() { "shp", "kmz", "kml" };
        /// <summary>
        /// Rebuilds the strip from scratch: it clears PictureList, then runs each NoteFileDB in
        /// NoteObject.noteFileList through AddNoteFileToList in list order.
        /// </summary>
        public override void RefreshData()
        {
            PictureList.Clear();
            foreach (NoteFileDB nfile in NoteObject.noteFileList) {
                AddNoteFileToList(nfile);
            }
        }

        /// <summary>
        /// Turns one note file link into at most one PictureList entry, and a link whose
        /// FileReferenceDB lookup returns null adds nothing.
        /// </summary>
        private void AddNoteFileToList(NoteFileDB notefile)
        {
            FileReferenceDB filereference = BelroVan.NoteFileDB_Manager.FileReference(notefile);
            if (filereference != null)
            {
                string localfilepath = BelroVan.FileReferenceDB_Manager.LocalFileName(filereference);
                string filereferencename = filereference.fileName;
                // For example 'Field.JPG' gives 'jpg', while 'map.jgw.zip' gives 'zip', which is
                // in neither list, so that name is matched by the EndsWith test below.
                string filereferencextension = System.IO.Path.GetExtension(filereferencename).ToLower().Replace(".", "");

                // A preview is built only when the file is already on the device and its type is
                // recognised; any other case goes to the else branch below.
                if (System.IO.File.Exists(localfilepath) &&
                    (validextensions.Contains(filereferencextension) || validgisextensions.Contains(filereferencextension) || 
                     filereferencename.EndsWith(".pdf", StringComparison.Ordinal) ||
                     filereferencename.EndsWith(".jgw.zip", StringComparison.Ordinal)))
                {
                    // Zipped georeferenced JPEGs are unpacked by GeoJpeg_Manager.ExtractJpg into
                    // the temp directory, and the path it returns feeds the image.
                    if(filereferencename.EndsWith(".jgw.zip", StringComparison.Ordinal))
                    {
                        ImageSource imagesource = ImageSource.FromFile(BelroVan.GeoJpeg_Manager.ExtractJpg(_dataContext, BelroVan.Global.TempDirectory, localfilepath, filereferencename));
                        PictureList.Add(new NoteImageReference { src = imagesource, fileReference = filereference, hasImage = true, needsDownload = false });
                    }
                    else if (filereferencename.EndsWith(".pdf", StringComparison.Ordinal))
                    {
                        // PDFs are shown with a bundled icon, not a rendering of their content.
                        string pdfIconFilePath = "file_format_pdf.png";
                        ImageSource imagesource = ImageSource.FromFile(pdfIconFilePath);
                        PictureList.Add(new NoteImageReference { src = imagesource, fileReference = filereference, hasImage = true, needsDownload = false  });
                    }
                    else  
                    {
                        // Every other accepted type, including the GIS ones, is shown by pointing
                        // the image source at the local file itself.
                        ImageSource imagesource = ImageSource.FromFile(localfilepath);
                        PictureList.Add(new NoteImageReference { src = imagesource, fileReference = filereference, hasImage = true, needsDownload = false  });
                    }

                    
                }
                else
                {
                    // The device user's automaticfiledownload setting counts as on only when it
                    // equals 1.
                    bool autodownload = (BelroVan.Global.navigationState.ClientDeviceUserDB.automaticfiledownload == 1);

                    //IMAGE MISSING FOR NOT DOWNLOAD INDICATOR PURPOSES ONLY
                    List<string> filereferenceFileNames = new List<string>();
                    filereferenceFileNames.Add(localfilepath);
                    // A placeholder with needsDownload set and a null fileReference is added when
                    // automatic download is off or when imageFilesExist returns false for the
                    // local path; with automatic download on and that check true, nothing is
                    // added.
                    if (!autodownload || !imageFilesExist(filereferenceFileNames))
                        PictureList.Add(new NoteImageReference { src = ImageSource.FromFile("Image1Missing.png"), fileReference = null, hasImage = false, needsDownload = true });
                }
            }
        }

        /// <summary>
        /// Each get returns a new Command, which persists NoteObject through SaveChanges and then
        /// leaves the page without asking.
        /// </summary>
        public System.Windows.Input.ICommand SaveNote
        {
            get
            {
                return new Command(() =>
                {
                    BelroVan.NoteObject_Manager.SaveChanges(NoteObject);
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        public System.Windows.Input.ICommand DeleteNote
        {
            get
            {
                return new Command(async () =>
                {
                    // The delete action sits in the callback slot that pairs with the 'Yes' label,
                    // and the slot for 'No' gets null.
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to delete this note? ", "No", "Yes", null,
                        async () =>
                        {
                            BelroVan.NoteObject_Manager.Delete(NoteObject);
                            // NoteObject is cleared after deletion, so later code such as
                            // RemovePicture sees null.
                            NoteObject = null;
                            // Pops this page through RemoveXPagesAndPop with a count of 1.
                            await navigationState.navigationCoordinator.RemoveXPagesAndPop(1);
                        });
                });
            }

        }
        public Command ViewLocationOnMapCommand
        {
            get
            {
                return new Command(() =>
                {
                    // Reads NoteObject.gpsLocation directly and passes it both as formatted text
                    // and as the GPSLocationDB itself.
                    navigationState.navigationCoordinator.DisplayPointOnMapScreen(_dataContext, "Note location", BelroVan.GPSLocationDB_Manager.FormatCoordinates(NoteObject.gpsLocation), NoteObject.gpsLocation);
                });
            }
        }

        public Command DeleteGPSLocationCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The action again pairs with the 'Yes' label, here in the first slot, and the
                    // DisplayMessage call is not awaited.
                    navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to delete the gps location?", "Yes", "No",
                        () =>
                        {
                            // Clears the location on the note first, then resets the displayed
                            // text and flag to match.
                            NoteObject_Manager.SetGPSLocation(NoteObject, null);
                            Location = "";
                            HasLocation = false;
                        }, null);
                });
            }
        }

        public Command SelectNewCategoryCommand
        {
            get
            {
                return new Command(() =>
                {

                    // Categories are fetched again on every tap, so the picker can show categories
                    // that were added after CategoryList was filled in the constructor.
                    List<NoteCategoryDB> tempNoteCategoryDBList = BelroVan.NoteCategoryDB_Manager.getFarmNoteCategories();
                    List<string> stringList = new List<string>();
                    for (int i = 0; i < tempNoteCategoryDBList.Count; i++)
                    {
                        stringList.Add(tempNoteCategoryDBList[i].noteCategoryName);
                    }

                    // With no categories the command does nothing and no picker opens.
                    if (stringList.Count != 0) {
                        navigationState.navigationCoordinator.DisplayPickerScreen(stringList, "Select Note Category", false, (string Key, string Value) =>
                        {
                            // Only the picked Value is used, and setting SelectedCategory also
                            // sets Category and so the note.
                            SelectedCategory = Value;
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Copies a picked photo into the user's file storage folder, registers it as a
        /// FileReferenceDB and links it to the note, tagged with gpsLocation when one is given.
        /// </summary>
        async Task StorePhotoAsync(Xamarin.Essentials.FileResult photo, GPSLocationDB gpsLocation)
        {
            if (photo == null) {
                PhotoPath = null;
                return;
            }

            string fileNameWithExtension = photo.FileName;
            int firstDot = fileNameWithExtension.IndexOf('.');
            // The file name up to its first dot must parse as a Guid, which becomes the file
            // reference ID; a name with no dot makes Remove throw, and a non-Guid prefix makes the
            // Guid constructor throw.
            string filereferenceidString = fileNameWithExtension.Remove(firstDot);
            Guid fileReferenceID = new Guid(filereferenceidString);

            {
                var dataDirectory = BelroVan.Global.dataDirectory;
                var subdatadirectory = BelroVan.Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder;

                // The copy is saved with a .jpg extension whatever the source name ended in.
                var filereferencepath = System.IO.Path.Combine(dataDirectory, subdatadirectory, fileReferenceID.ToString() + ".jpg");


                // save a copy of the image in app's local folder
                using (var stream = await photo.OpenReadAsync())
                using (var newStream = File.OpenWrite(filereferencepath))
                    await stream.CopyToAsync(newStream);

                // PhotoPath holds the copied file's path and is what CreateFromFile receives.
                PhotoPath = filereferencepath;

                //now add the file to as a fileReferenceDB
                BelroVan.FileReferenceDB filereference = BelroVan.FileReferenceDB_Manager.CreateFromFile(PhotoPath, fileReferenceID);
                // The reference record is saved here, but the NoteFileDB below is only added to
                // the list held in memory.
                BelroVan.FileReferenceDB_Manager.Save(filereference);



                //add the FileReferenceDB to a list in the note
                BelroVan.NoteFileDB notefile = new NoteFileDB();
                notefile.fileReferenceID = filereference.fileReferenceID;
                notefile.noteID = NoteObject.note.noteID;
                // Without a location the NoteFileDB's gpsLocationID is left unset.
                if (gpsLocation != null) {
                    notefile.gpsLocationID = gpsLocation.gpsLocationID;
                }
                NoteObject.noteFileList.Add(notefile);


                //and display the file throught the pictureList
                ImageSource imagesource = ImageSource.FromFile(BelroVan.FileReferenceDB_Manager.LocalFileName(filereference));
                // The new entry is appended directly rather than by calling RefreshData, so
                // existing entries are not rebuilt.
                PictureList.Add(new NoteImageReference { src = imagesource, fileReference = filereference, hasImage = true, needsDownload = false });
            }
        }

        /// <summary>
        /// Gets a GPS fix before taking the photo, and saves that location only if TakePhoto
        /// returns a file reference.
        /// </summary>
        public Command TakePictureCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try {
                        // If GetLocationAsync returns null, reading result.Latitude throws and the
                        // catch below logs it, so no photo is taken.
                        var result = await Xamarin.Essentials.Geolocation.GetLocationAsync();
                        BelroVan.GPSLocationDB gpsLocation = new BelroVan.GPSLocationDB();
                        {
                            gpsLocation.latitude = result.Latitude;
                            gpsLocation.longitude = result.Longitude;
                        };
                        // A null return leaves the note and the picture strip unchanged.
                        BelroVan.FileReferenceData filereference = await TakePhoto(true);
                        if (filereference != null)
                        {
                            BelroVan.GPSLocationDB_Manager.Save(gpsLocation);
                            BelroVan.NoteFileDB notefile = new NoteFileDB();
                            // NoteFileDB stores the reference ID as a string, so the ID from
                            // FileReferenceData is converted with ToString.
                            notefile.fileReferenceID = filereference.fileReferenceID.ToString();
                            notefile.noteID = NoteObject.note.noteID;
                            if (gpsLocation != null)
                            {
                                notefile.gpsLocationID = gpsLocation.gpsLocationID;
                            }
                            NoteObject.noteFileList.Add(notefile);

                            ImageSource imagesource = ImageSource.FromFile(filereference.fileReferencePath);
                            PictureList.Add(new NoteImageReference { src = imagesource, fileReference = filereference.fileReferenceDB, hasImage = true, needsDownload = false });
                            Console.WriteLine("CapturePhotoAsync COMPLETED: " + PhotoPath);
                        }
                    } catch(Exception ex)
                    {
                        // Any exception from location or camera is only written to the console,
                        // and steps already done before the failure stay in place.
                        Console.WriteLine("CapturePhotoAsync THREW: " + ex.Message);
                    } 
                });
            }
        }

        public Command AttachPictureCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try {
                        // The flag passed to AttachPicture is the inverse of
                        // KeepOriginalPictureSizes.
                        BelroVan.FileReferenceData filereference = await AttachPicture(!KeepOriginalPictureSizes);
                        if (filereference != null)
                        {
                            // The saved FileReferenceDB is looked up by ID to get the record used
                            // for the note link and for its local file path.
                            BelroVan.FileReferenceDB filereferenceDB = BelroVan.FileReferenceDB_Manager.getFileReference(filereference.fileReferenceID.ToString());
                            BelroVan.NoteFileDB notefile = new NoteFileDB();
                            notefile.fileReferenceID = filereferenceDB.fileReferenceID;
                            notefile.noteID = NoteObject.note.noteID;
                            // Attached pictures get no gpsLocationID, unlike those from
                            // TakePictureCommand.
                            NoteObject.noteFileList.Add(notefile);

                            //show in display window
                            ImageSource imagesource = ImageSource.FromFile(BelroVan.FileReferenceDB_Manager.LocalFileName(filereferenceDB));
                            PictureList.Add(new NoteImageReference { src = imagesource, fileReference = filereferenceDB, hasImage = true, needsDownload = false });
                        }
                    } catch (Exception ex)
                    {
                        Console.WriteLine("AttachPhotoAsync THREW: " + ex.Message);
                    } 
                });
            }
        }


        /// <summary>
        /// Goes home at once when ChangesExist reports nothing unsaved; otherwise it asks first,
        /// and in neither case is SaveChanges called.
        /// </summary>
        public override System.Windows.Input.ICommand HomeButtonClicked
        {
            get {
                return new Command(async () =>
                {
                    if (!NoteObject_Manager.ChangesExist(NoteObject)) {
                        await navigationState.navigationCoordinator.Home();
                    } else
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving? ", "Yes", "No",
                        async () =>
                        {
                            await navigationState.navigationCoordinator.Home();
                        }, null);
                    }
                }); 
            }
        }

        /// <summary>
        /// Removes each entry whose ID matches from both noteFileList and fileReferenceList,
        /// walking backwards so RemoveAt does not shift indexes still to be checked; returns false
        /// when nothing matched or NoteObject is null.
        /// </summary>
        bool RemovePicture(string removeFileReferenceID)
        {
            bool succes = false;

            if (NoteObject != null)
            {
                for(int i = (NoteObject.noteFileList.Count - 1); i >=0; --i)
                {
                    // String Equals is an ordinal comparison, so IDs have to match exactly,
                    // including case.
                    if (NoteObject.noteFileList[i].fileReferenceID.Equals(removeFileReferenceID))
                    {
                        NoteObject.noteFileList.RemoveAt(i);
                        succes = true;
                    }
                }

                for (int i = (NoteObject.fileReferenceList.Count - 1); i >= 0; --i)
                {
                    if (NoteObject.fileReferenceList[i].fileReferenceID.Equals(removeFileReferenceID))
                    {
                        NoteObject.fileReferenceList.RemoveAt(i);
                        succes = true;
                    }
                }
            }
            return succes;
        }

        /// <summary>
        /// Uses the same ChangesExist guard as HomeButtonClicked but goes back one page, and awaits
        /// neither the message nor Back.
        /// </summary>
        public void BackButtonPressed()
        {
            if(!NoteObject_Manager.ChangesExist(NoteObject)) {
               navigationState.navigationCoordinator.Back();
            }
            else
            {
               navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving? ", "Yes", "No",
               () =>
               {
                   navigationState.navigationCoordinator.Back();
               }, null);
            }
        }

        /// <summary>
        /// Leaves without checking ChangesExist or asking for confirmation.
        /// </summary>
        public System.Windows.Input.ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                     navigationState.navigationCoordinator.Back();
                });
            }
        }

        public Command DeletePhotoCommand
        {
            get
            {
                // The bound parameter must be the tapped entry's FileReferenceDB; anything else,
                // including the null fileReference on download placeholders, is ignored.
                return new Command<Object>(async (Tag) =>
                {
                    FileReferenceDB filereference = Tag as FileReferenceDB;

                    if (filereference != null)
                    {
                        // Removal runs from the callback slot that pairs with the 'Remove it'
                        // label.
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this Picture", "Don't Remove it", "Remove it", null,
                        () =>
                        {
                            // While a new note is being added the callback removes nothing.
                            if (!isAddingNote)
                            {
                                // PictureList is rebuilt only when RemovePicture reports that it
                                // removed something.
                                if (RemovePicture(filereference.fileReferenceID))
                                    RefreshData();

                            }
                        });
                    }

                });
            }
        }

        public Command UseCurrentLocationCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // A null result is turned into coordinates of 0.0 in the initialiser below.
                    var result = await Xamarin.Essentials.Geolocation.GetLocationAsync();

                    BelroVan.GPSLocationDB gpsLocation = new BelroVan.GPSLocationDB()
                    {
                        latitude = result != null ? result.Latitude : 0.0,
                        longitude = result != null ? result.Longitude : 0.0
                    };
                    // A latitude of exactly 0.0 counts as no fix, and in that case the enable-GPS
                    // message is shown instead of storing a location.
                    if (gpsLocation.latitude != 0.0)
                    {
                        BelroVan.NoteObject_Manager.SetGPSLocation(NoteObject, gpsLocation);
                        // Formats with three decimals; for example 52.12345 and 4.5 become
                        // '52.123,4.500' in a culture that uses a dot.
                        Location = String.Format("{0:0.000},{1:0.000}", NoteObject.gpsLocation.latitude, NoteObject.gpsLocation.longitude);
                        HasLocation = true;
                    }
                    else
                    {
                        string message =
                      "GPS location services does not appear to be enabled. If you choose to enable it, the location at which a note was created will be recorded and saved. \n\n You can enable it now through your device settings.";
                        // The message is not awaited and has no callbacks, so the command ends
                        // without a location.
                        navigationState.navigationCoordinator.DisplayMessage("GPS Location",
                            message, "Ok", "", null, null);
                    }
                });
            }
        }

        public Command FileImageTappedCommand
        {
            get
            {
                return new Command<Object>((Tag) =>
                {
                    // Passes the tapped entry's bound object to DisplayImageFile together with
                    // validextensions only; validgisextensions is not passed.
                    DisplayImageFile(Tag, validextensions);
                });
            }
        }
    }



    /// <summary>
    /// Inputs read by the edit page constructor: addingNewNote picks creating over loading, noteDB
    /// is the stored note to load, and companyID is used only when creating.
    /// </summary>
    public class XFEditNote_Args
    {
        public  BelroVan.NoteDB noteDB { get; set; }
        public  bool addingNewNote { get; set; }
        public  string companyID { get; set; }


    }

}

/*
 * Backs the screen for adding or editing one note (comment text plus attached pictures or PDFs) on
 * a weed observation. The constructor picks add or edit mode from the args. It then works on a
 * separate NoteObject: a new one, or a clone of the caller's note. RefreshData rebuilds
 * PictureList from that note's file links. The picture commands add links through ImagePickerDone,
 * and the delete commands remove them. Nothing reaches the weed observation until
 * AcceptButtonPressed either appends the working note or hands it to NoteObject_Manager.CopyFrom
 * together with the original, then runs the caller's callback and navigates back.
 */
using BelroVan.ViewModels.Notes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class WeedObservationComments_ViewModel : ViewModel_Base
    {
        public WeedObservationObject _WeedObservationObject;

        /// <summary>
        /// Working note that every command edits: a fresh NoteObject when the args carry no note,
        /// otherwise a clone of the caller's note.
        /// </summary>
        public NoteObject _NoteObject;
        /// <summary>
        /// Original note the working copy is paired with at accept time; for a new note this is the
        /// very same reference as _NoteObject, for an edit it is the caller's object.
        /// </summary>
        private NoteObject _OriginalNoteObject;
        public string _AddType;

        public ICRImage photoImage;
        private bool keepOriginalImageSize;
        private long maxSize;
        private long maxWidth;
        private long maxHeight;
        private bool _AddNew;
        private string commentCellText;
        private bool _keepOriginalPictureSizes;
        /// <summary>
        /// One entry per note file that resolved to a file reference: a real image source, or a
        /// placeholder flagged needsDownload.
        /// </summary>
        private ObservableCollection<NoteImageReference> pictureList;
        /// <summary>
        /// Kept after construction so AcceptButtonPressed can invoke args.callback.
        /// </summary>
        private WeedObservationComments_ViewModel_Args args;

        public bool AddNew
        {
            get { return _AddNew; }
            set { _AddNew = value; }
        }

        public NoteObject NoteObject
        {
            get { return _NoteObject; }
        }

        public string ScreenTitle
        {
            get
            {
                if (!_AddNew)
                {
                    return "Edit Comment/Pictures";
                }
                else
                {
                    return "Add Comment/Pictures";
                }
            }
        }

        public string CommentCellText
        {
            get { return commentCellText; }
            // Writing the text also copies it straight into the working note, so typed text is
            // held there even before Accept.
            set
            {
                commentCellText = value;
                NoteTextChanged(value);
                OnPropertyChanged("CommentCellText");
            }
        }

        public bool KeepOriginalPictureSizes
        {
            get { return _keepOriginalPictureSizes; }
            set
            {
                _keepOriginalPictureSizes = value;
                OnPropertyChanged("KeepOriginalPictureSizes");
            }
        }

        public ObservableCollection<NoteImageReference> PictureList
        {
            get
            {
                return pictureList;
            }
            set
            {
                pictureList = value;
                OnPropertyChanged("PictureList");
            }
        }

        public WeedObservationComments_ViewModel(NavigationState navigationState, WeedObservationComments_ViewModel_Args _args)
            : base(navigationState)
        {
            args = _args;

            PictureList = new ObservableCollection<NoteImageReference>();

            if (args != null)
            {
                // Add mode means no note was passed or the add type is anything other than
                // "Comment". For example, an existing note with addType "Picture" still gives
                // _AddNew true, so the title reads "Add Comment/Pictures" and Accept appends the
                // clone rather than copying it back.
                _AddNew = ((args.noteObject == null) || (!args.addType.Equals("Comment")));

                _WeedObservationObject = args.weedObservationObject;
                _AddType = args.addType;

                //a new note object
                if (args.noteObject == null)
                {
                    // New note gets the fixed note type, the weed observation as its parent row
                    // and the current farm contact before the first RefreshData reads it.
                    _NoteObject = new NoteObject();
                    NoteObject_Manager.SaveCopy(_NoteObject);
                    _NoteObject.note.noteType = 9;
                    _NoteObject.note.parentRowID = _WeedObservationObject.weedObservation.weedObservationID;
                    _NoteObject.note.farmContactID = navigationState.theFarmContact.farmContactID;
                    _OriginalNoteObject = _NoteObject;
                }
                else
                {
                    _NoteObject = new NoteObject();
                    // Edits go to a clone, so Cancel leaves the caller's note untouched; the new
                    // NoteObject on the line above is replaced here.
                    _NoteObject = NoteObject_Manager.Clone(args.noteObject);
                    _OriginalNoteObject = args.noteObject;

                    NoteObject_Manager.SaveCopy(_NoteObject);

                }
            }
            else
            {
                _WeedObservationObject = null;
                _NoteObject = null;

            }

            // Fills CommentCellText and PictureList from the working note, which the code above
            // must have set.
            RefreshData();
        }

        /// <summary>
        /// Rebuilds the picture list from scratch from _NoteObject.noteFileList, resolving each
        /// NoteFileDB to its FileReferenceDB and local file name; entries with no file reference
        /// are skipped entirely.
        /// </summary>
        public override void RefreshData()
        {
            PictureList.Clear();
            CommentCellText = _NoteObject.note.noteText;


            foreach (NoteFileDB noteFileDB in _NoteObject.noteFileList)
            {
                FileReferenceDB fileReferenceDB = NoteFileDB_Manager.FileReference(noteFileDB);
                if (fileReferenceDB != null)
                {
                    string filename = FileReferenceDB_Manager.LocalFileName(fileReferenceDB);

                    // Path.GetExtension keeps the dot and the original case, and the checks below
                    // compare exactly, so only lower-case ".bmp", ".jpg" and ".pdf" count as
                    // displayable.
                    string extension = Path.GetExtension(filename);

                    // we have a picture .. pdf or photo
                    if (File.Exists(filename) &&
                          (extension == ".bmp" || extension == ".jpg" ||
                            extension == ".pdf"
                            )
                       )
                    {
                        ImageSource src;
                        src = ImageSource.FromFile(filename);
                        PictureList.Add(new NoteImageReference { src = src, fileReference = fileReferenceDB, hasImage = true, needsDownload = false });
                    }
                    else
                    {
                        // Files that are missing or have another extension end up here. A
                        // placeholder entry is added unless automatic download is switched on
                        // (setting equal to 1) and the file exists on disk.
                        CRCell_ImageAndButton imageCell = new CRCell_ImageAndButton();
                        imageCell.FileName = filename;
                        imageCell.Tag = fileReferenceDB;

                        List<string> filenames = new List<string>();
                        filenames.Add(filename);

                        if ((Global.navigationState.ClientDeviceUserDB.automaticfiledownload != 1) || (!(imageFilesExist(filenames))))
                        {
                            PictureList.Add(new NoteImageReference { src = ImageSource.FromFile("Image1Missing.png"), fileReference = fileReferenceDB, hasImage = false, needsDownload=true });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true unless some non-empty name has no file on disk; null or empty names are
        /// ignored, so an empty list also gives true.
        /// </summary>
        bool imageFilesExist(List<string> fileNames)
        {
            bool ret = true;
            foreach (string fileName in fileNames)
            {
                if (!String.IsNullOrEmpty(fileName))
                {
                    if (!File.Exists(fileName))
                    {
                        ret = false;
                    }
                }
            }
            return ret;
        }

        public ICommand onImagePressed
        {
            get
            {
                return new Command<object>(async (Tag) =>
                {
                    // Guard flag so a second tap while a viewer screen is being awaited is
                    // ignored; it is cleared only after the awaited navigation returns.
                    if (CommandHandlerIsRunning)
                    { return; }
                    CommandHandlerIsRunning = true;

                    if (Tag is FileReferenceDB)
                    {
                        FileReferenceDB fileReferenceDB = Tag as FileReferenceDB;
                        string filename = FileReferenceDB_Manager.LocalFileName(Tag as FileReferenceDB);
                        if (File.Exists(filename))
                        {
                            string extension = Path.GetExtension(filename);

                            // Images open in the image viewer and PDFs in the PDF viewer; a
                            // missing file or any other extension does nothing.
                            if (extension == ".bmp" || extension == ".jpg")
                            {
                                await navigationState.navigationCoordinator.DisplayImageScreen(filename, "Image");
                            }
                            else if (extension == ".pdf")
                            {
                                await navigationState.navigationCoordinator.DisplayPDFScreen(filename);
                            }
                        }
                    }
                    CommandHandlerIsRunning = false;
                });
            }

        }

        public ICommand onImageDownloadPressed
        {
            get
            {
                return new Command<object>((Tag) =>
                {
                    if (Tag is FileReferenceDB)
                    {
                        FileReferenceDB fileReferenceDB = Tag as FileReferenceDB;
                        List<FileDownload_FileReferenceDB> fileDownloadItems = new List<FileDownload_FileReferenceDB>();
                        fileDownloadItems.Add(new FileDownload_FileReferenceDB(fileReferenceDB));
                    }
                });
            }
        }

        public ICommand onDeleteImagePressed
        {
            get { return new Command<object>(async (Tag) => {
                if (Tag is FileReferenceDB)
                {
                    FileReferenceDB filereference = Tag as FileReferenceDB;
                    // The removal runs inside the delegate handed to the confirmation dialog. In
                    // add mode the delegate returns at once, so pictures are only removed when
                    // editing an existing note.
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this Picture", "Don't Remove it", "Remove it", null, delegate
                    {
                        if (AddNew) return;
                        RemovePicture(filereference.fileReferenceID);
                    });
                }                        
            }); }
        }

        /// <summary>
        /// Only swaps the reference; PictureList and CommentCellText are not rebuilt until
        /// RefreshData is called.
        /// </summary>
        public void RefreshViewModelWeedObservationObject(WeedObservationObject woo)
        {
            _WeedObservationObject = woo;
        }

        public void RefreshViewModelNoteObject(NoteObject no)
        {
            _NoteObject = no;
        }

        /// <summary>
        /// Goes home only when editing and NoteObject_Manager reports no changes on the working
        /// note; otherwise the press does nothing here.
        /// </summary>
        public void HomeButtonPressed()
        {
            if (!_AddNew)
            {
                if (!NoteObject_Manager.ChangesExist(_NoteObject))
                {
                    navigationState.navigationCoordinator.Home();
                }
            }
        }

        public void BackButtonPressed()
        {
            if (!_AddNew)
            {
                NoteObject_Manager.ChangesExist(_NoteObject);
            }
        }

        /// <summary>
        /// Leaves without copying anything back, so edits made on the clone are dropped.
        /// </summary>
        public ICommand CancelButtonPressed
        {
            get {
                return new Command(() =>
                {
                    navigationState.navigationCoordinator.Back();
                });
            }        }


        public ICommand DeleteButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    // In add mode the confirmed delete just leaves the screen, because the new
                    // note has not been added to the observation yet.
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this Comment/Picture", "Don't Remove it", "Remove it", null, delegate
                    {
                        if (AddNew)
                        {
                            navigationState.navigationCoordinator.Back();
                            return;
                        }
                       RemoveComment();
                    });
                });
            }
        }

        /// <summary>
        /// Removes every note object in the observation's list whose noteID matches the working
        /// note's, then navigates back without running args.callback.
        /// </summary>
        void RemoveComment()
        {
            List<NoteObject> noteObjects = _WeedObservationObject.noteObjectList.Where<NoteObject>(s => s.note.noteID == _NoteObject.note.noteID).ToList<NoteObject>();
            if (noteObjects != null)
            {
                foreach (NoteObject no in noteObjects)
                {
                    _WeedObservationObject.noteObjectList.Remove(no);
                }
                List<NoteDB> notes = WeedObservationDB_Manager.Notes(_WeedObservationObject.weedObservation, false, navigationState.ClientDeviceUserDB.userid.ToString());
                for (int i = notes.Count - 1; i >= 0; i--)
                {
                    if (notes[i].noteID.Equals(_NoteObject.note.noteID))
                    {
                        notes.RemoveAt(i);
                    }
                }
                navigationState.navigationCoordinator.Back();
            }
        }

        /// <summary>
        /// Unlinks one file from the working note by fileReferenceID, removing matches from both
        /// noteFileList and fileReferenceList; returns true if either list lost an entry, false
        /// when there is no note or no match.
        /// </summary>
        bool RemovePicture(string removeFileReferenceID)
        {
            bool ret = false;
            if (_NoteObject != null)
            {
                // Walks backwards so RemoveAt does not shift unvisited entries; duplicates with
                // the same ID are all removed.
                for (int i = _NoteObject.noteFileList.Count - 1; i >= 0; i--)
                {
                    if (_NoteObject.noteFileList[i].fileReferenceID.Equals(removeFileReferenceID))
                    {
                        _NoteObject.noteFileList.RemoveAt(i);
                        ret = true;
                    }
                }

                for (int i = _NoteObject.fileReferenceList.Count - 1; i >= 0; i--)
                {
                    if (_NoteObject.fileReferenceList[i].fileReferenceID.Equals(removeFileReferenceID))
                    {
                        _NoteObject.fileReferenceList.RemoveAt(i);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        private void NoteTextChanged(string text)
        {
            _NoteObject.note.noteText = text;
        }

        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // A new note is appended as the same object the screen edited.
                    if (AddNew)
                    {
                        _WeedObservationObject.noteObjectList.Add(_NoteObject);
                    }
                    else
                    {
                        // An edit passes the original as the first argument and the working clone
                        // as the second, which is how the clone's changes are carried back to the
                        // caller's note.
                        NoteObject_Manager.CopyFrom(_OriginalNoteObject, _NoteObject);
                    }

                    // The callback runs before Back so the caller can refresh its own data; it is
                    // optional.
                    args.callback?.Invoke();
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        public ICommand TakePictureButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // TakePhoto comes from the base view model and is awaited; a null result
                        // means nothing was captured and the note is left unchanged.
                        FileReferenceData photoData = await TakePhoto(true);
                        if (photoData != null)
                        {
                            ImagePickerDone(photoData);
                            RefreshData();
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"CapturePhotoAsync THREW: {ex.Message}");
                    }

                    if (KeepOriginalPictureSizes)
                    {
                        maxSize = 0;
                        maxWidth = 0;
                        maxHeight = 0;
                    }
                    else
                    {
                        maxSize = 400000;
                        maxWidth = 512;
                        maxHeight = 512;
                    }
                });
            }
        }

        public ICommand AttachPictureButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    // The flag passed is the inverse of KeepOriginalPictureSizes, so a true
                    // argument is passed when pictures are not meant to keep their original size.
                    FileReferenceData photoData = await AttachPicture(!KeepOriginalPictureSizes);
                    if (photoData != null)
                    {
                        ImagePickerDone(photoData);
                        RefreshData();
                    }

                    if (KeepOriginalPictureSizes)
                    {
                        maxSize = 0;
                        maxWidth = 0;
                        maxHeight = 0;
                    }
                    else
                    {
                        maxSize = 400000;
                        maxWidth = 512;
                        maxHeight = 512;
                    }
                });
            }
        }

        /// <summary>
        /// Links a captured or picked file to the working note. It loads the FileReferenceDB by the
        /// returned ID and saves it, adds it to fileReferenceList, and appends a NoteFileDB joining
        /// that file to this note's noteID. RefreshData reads noteFileList, and RemovePicture
        /// clears both lists, so the two lists stay paired.
        /// </summary>
        void ImagePickerDone(FileReferenceData photoData)
        {
            FileReferenceDB newFileReference = FileReferenceDB_Manager.getFileReference(photoData.fileReferenceID.ToString());
            FileReferenceDB_Manager.Save(newFileReference);
            _NoteObject.fileReferenceList.Add(newFileReference);

            NoteFileDB noteFile = new NoteFileDB();
            noteFile.fileReferenceID = newFileReference.fileReferenceID;
            noteFile.noteID = _NoteObject.note.noteID;

            _NoteObject.noteFileList.Add(noteFile);            
        }
    }

    /// <summary>
    /// Input for the screen: the observation owning the note, the note to edit (null to create
    /// one), the add type compared against "Comment", and an optional callback run on Accept.
    /// </summary>
    public class WeedObservationComments_ViewModel_Args
    {
        public WeedObservationObject weedObservationObject { get; set; }
        public NoteObject noteObject { get; set; }
        public String addType { get; set; }
        public FieldScoutingCallback callback { get; set; }
    }
}

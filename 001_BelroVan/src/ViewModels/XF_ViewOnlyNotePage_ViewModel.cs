/*
 * Backs a read-only note screen. RefreshData reloads the note by its id, marks it read for the
 * current device user, fills the inherited NoteObject and derives display strings for author,
 * company visibility and GPS location. It then walks the note's attached files, adding a thumbnail
 * entry to PictureList for each supported file found on disk and growing PhotoCollectionHeight so
 * the photo area can be sized. Other files may get a placeholder entry flagged for download. The
 * commands pass control to the edit screen, to DisplayImageFile and to downloadAllFileReferences.
 */
using BelroVan.Models;
using BelroVan.Services;
using BelroVan.Views;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Collections.ObjectModel;

using Xamarin.Essentials;
using System.Web;
using System.Net.Mime;
using BelroVan.ViewModels.Notes;
using System.IO;
using System.Linq;
using System.IO.Compression;

namespace BelroVan.ViewModels
{
    public class XF_ViewOnlyNotePage_ViewModel : XF_NoteViewModel
    {

        private NoteDB noteDB;
        public NoteDB NoteDB
        {
            set
            {
                noteDB = value;
                OnPropertyChanged("NoteDB");
            }
            get
            {
                return noteDB;
            }
        }

        private String contactName;
        public String ContactName
        {
            set
            {
                contactName = value;
                OnPropertyChanged("ContactName");
            }
            get
            {
                return contactName;
            }
        }

        private string location;
        public string Location
        {
            set
            {
                location = value;
                OnPropertyChanged("Location");
            }
            get
            {
                return location;
            }
        }

        private bool hasLocation;
        public bool HasLocation
        {
            set
            {
                hasLocation = value;
                OnPropertyChanged("HasLocation");
            }
            get
            {
                return hasLocation;
            }
        }

        private string viewableBy;
        public string ViewableBy
        {
            set
            {
                viewableBy = value;
                OnPropertyChanged("ViewableBy");
            }
            get
            {
                return viewableBy;
            }
        }

        private ObservableCollection<NoteImageReference> pictureList;
        public ObservableCollection<NoteImageReference> PictureList
        {
            set
            {
                pictureList = value;
                OnPropertyChanged("PictureList");
            }
            get
            {
                return pictureList;
            }
        }

        private int photoCollectionHeight;
        public int PhotoCollectionHeight
        {
            set
            {
                photoCollectionHeight = value;
                OnPropertyChanged("PhotoCollectionHeight");
            }
            get
            {
                return photoCollectionHeight;
            }
        }

        /// <summary>
        /// Extensions are compared lowercased and without the dot. This list is also handed to
        /// DisplayImageFile when a thumbnail is tapped.
        /// </summary>
        private List<String> validextensions = new List<string> { "bmp", "jpg", "bmp", "pdf" };
        /// <summary>
        /// GIS files count as displayable too, and they take the generic branch below that loads
        /// the file path itself as an image source.
        /// </summary>
        private List<String> validgisextensions = new List<string> { "shp", "kmz", "kml" };
        /// <summary>
        /// PictureList must exist before RefreshData runs, because RefreshData clears it. The
        /// passed NoteDB supplies the id that RefreshData reloads.
        /// </summary>
        public XF_ViewOnlyNotePage_ViewModel(NavigationState navigationState, NoteDB _noteDB) : base(navigationState)
        {
            this.NoteDB = _noteDB;
            PictureList = new ObservableCollection<NoteImageReference> { };
        }

        public override void RefreshData()
        {
            // Both values are reset so that repeated refreshes rebuild the list and height from
            // zero instead of accumulating.
            PhotoCollectionHeight = 0;
            PictureList.Clear();
            // The note is re-read from storage by id. If the lookup returns null, everything below
            // is skipped and the list stays empty.
            this.NoteDB = NoteDB_Manager.getNote(this.NoteDB.noteID);

            if (this.NoteDB != null)
            {
                NoteDB_Manager.SetHasBeenReadByUser(this.NoteDB, Global.navigationState.ClientDeviceUserDB.userid.ToString(), true);
                NoteObject_Manager.LoadFromNoteDB(this.NoteObject, this.NoteDB);

                ContactName = NoteDB_Manager.CreatedByContactName(this.NoteDB);

                ViewableBy = "";
                // A CompanyID equal to the empty Guid string leaves ViewableBy empty. Otherwise
                // the company is looked up, and its name is shown only if it is found.
                if (this.NoteObject.note.CompanyID != Guid.Empty.ToString())
                {
                    CompanyDB company = CompanyDB_Manager.getCompany(Global.navigationState.userDatabase, this.NoteObject.note.CompanyID);
                    if (company != null)
                        ViewableBy = $"{company.companyName} internal note";
                    
                }

                // Location text and HasLocation are only set when the note has coordinates.
                if (this.NoteObject.gpsLocation != null)
                {
                    Location = (this.NoteObject.gpsLocation != null ? GPSLocationDB_Manager.FormatCoordinates(this.NoteObject.gpsLocation) : "");
                    HasLocation = true;
                }

                foreach (NoteFileDB f in this.NoteObject.noteFileList)
                {
                    FileReferenceDB fileReference = NoteFileDB_Manager.FileReference(f);
                    if (fileReference != null)
                    {
                        string filepath = FileReferenceDB_Manager.LocalFileName(fileReference);
                        string filename = fileReference.fileName;
                        // For example, "Site.JPG" gives "jpg", while "map.jgw.zip" gives only
                        // "zip". That is why the .jgw.zip suffix is tested separately.
                        string extension = Path.GetExtension(filename).ToLower().Replace(".", "");
                        if (File.Exists(filepath))
                        {
                            // Only files present on disk with an accepted type get a real entry.
                            // Each one adds 200 to the height, and continue skips the placeholder
                            // logic below.
                            if (validextensions.Contains(extension) || validgisextensions.Contains(extension) || filename.EndsWith(".jgw.zip", StringComparison.Ordinal))
                            {
                                if (filename.EndsWith(".jgw.zip", StringComparison.Ordinal))
                                {
                                    // For geo-referenced archives, the path returned by
                                    // GeoJpeg_Manager.ExtractJpg into the temp directory is
                                    // loaded, not the archive itself.
                                    ImageSource imgSource = ImageSource.FromFile(GeoJpeg_Manager.ExtractJpg(_dataContext, Global.TempDirectory, filepath, filename));

                                    PictureList.Add(new NoteImageReference { src = imgSource, fileReference = fileReference, hasImage = true, needsDownload = false });
                                }
                                else if (filename.EndsWith(".pdf", StringComparison.Ordinal))
                                {
                                    // PDFs show a fixed bundled icon instead of their content.
                                    ImageSource pdfImg = ImageSource.FromFile($"file_format_pdf.png");
                                    PictureList.Add(new NoteImageReference { src = pdfImg, fileReference = fileReference, hasImage = true, needsDownload = false });

                                }
                                else
                                {
                                    ImageSource imgSource = ImageSource.FromFile(filepath);

                                    PictureList.Add(new NoteImageReference { src = imgSource, fileReference = fileReference, hasImage = true, needsDownload = false });
                                }
                                PhotoCollectionHeight = PhotoCollectionHeight + 200;
                                continue;
                            }
                        }

                        // This point is reached when the file is missing or its type is not
                        // accepted. For example, with automatic download off, each such file adds
                        // a placeholder of height 100. The placeholder has a null fileReference
                        // and needsDownload set.
                        List<string> x = new List<string>();
                        x.Add(filepath);
                        if (Global.navigationState.ClientDeviceUserDB.automaticfiledownload != 1 || !imageFilesExist(x))
                        {
                            PictureList.Add(new NoteImageReference { src = ImageSource.FromFile("Image1Missing.png"), fileReference = null, hasImage = false, needsDownload = true });
                            PhotoCollectionHeight = PhotoCollectionHeight + 100;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new Command is built on every property read. This one navigates to the edit screen for
        /// the currently loaded NoteDB.
        /// </summary>
        public ICommand EditButtonPressed => new Command(async () =>
        {
            GC.Collect();
            await navigationState.navigationCoordinator.DisplayXFEditNoteScreen(this.NoteDB);
        });

        /// <summary>
        /// The tapped item's tag is passed through unchanged together with the directly displayable
        /// extensions.
        /// </summary>
        public ICommand FileImageTappedCommand => new Command<object>(Tag =>
        {
            DisplayImageFile(Tag, validextensions);
        });

        /// <summary>
        /// The command parameter is ignored, and every file reference is downloaded rather than
        /// only the tapped one.
        /// </summary>
        public ICommand FileDownloadCommand => new Command<object>(fRef =>
        {
            downloadAllFileReferences();
        });  
    }
}

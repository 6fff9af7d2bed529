/*
 * Provides the shared base for screen view models. It raises PropertyChanged for bound properties,
 * owns the observable cell list that subclasses fill in RefreshData, and sets default bottom-bar
 * buttons, role flags, date bounds and a theme-dependent banner and home icon in its constructor.
 * TakePhoto and AttachPicture get an image through Plugin.Media and pass its path to
 * StorePhotoAsync. StorePhotoAsync copies the image under a new GUID into the user's storage
 * folder, optionally compresses it, and saves a FileReferenceDB for it. DisplayImageFile opens a
 * stored file reference or a local path in the image or PDF screen according to its extension.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NLog;
using SkiaSharp;

using MiveNex;

using RenraTec.Models;
using BelroVan.ResX;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using BelroVan;
using BelroVan.Helper;

using Plugin.Media;

using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using Microsoft.Extensions.Logging.Abstractions;
using System.Runtime;
using System.Linq;
using SlideOverKit;

namespace BelroVan
{
    /// <summary>
    /// Result of storing a photo: the new ID, the full local path and, when it is set, the saved
    /// FileReferenceDB record.
    /// </summary>
    public class FileReferenceData
    {
        public string fileReferencePath { get; set; }
        public Guid fileReferenceID { get; set; }
        public FileReferenceDB fileReferenceDB { get; set; }
    }

    public abstract class ViewModel_Base : INotifyPropertyChanged
    {
        // REFERENCES
        protected NavigationState navigationState;

        protected bool CommandHandlerIsRunning;

        private FontImageSource _platformSpecificHomeIcon;
        public FontImageSource PlatformSpecificHomeIcon
        {
            get => _platformSpecificHomeIcon;
            set
            {
                _platformSpecificHomeIcon = value;
                OnPropertyChanged("PlatformSpecificHomeIcon");
            }
        }

        private ImageSource _bottomBannerImage;
        public ImageSource BottomBannerImage
        {
            get => _bottomBannerImage;
            set
            {
                _bottomBannerImage = value;
                OnPropertyChanged("BottomBannerImage");
            }
        }

        private ObservableCollection<CRCell> _privcells;
        /// <summary>
        /// Subclasses fill this collection in RefreshData. Replacing the whole collection raises
        /// PropertyChanged for "_cells", while adding items relies on the ObservableCollection's
        /// own change events.
        /// </summary>
        public ObservableCollection<CRCell> _cells
        {
            get
            { return this._privcells; }
            set
            {
                _privcells = value;
                OnPropertyChanged("_cells");
            }
        }

        /// <summary>
        /// Glyph code point in MaterialFontFamily, used for the home icon built in the constructor.
        /// </summary>
        public const string HomeIconId = "\U000F02DC";

        protected CRBindingList<CRCell> Cells;
        protected bool AlreadySetup;

        protected ICRDataContext ffg;
        protected ICRDataContext screenDataContext;

        /// <summary>
        /// The three bottom buttons all start hidden, with their texts taken from AppResources.
        /// </summary>
        public ViewModel_Base(NavigationState _navigationState)
        {
            navigationState = _navigationState;
            CommandHandlerIsRunning = false;

            _cells = new ObservableCollection<CRCell>();
            Cells = new CRBindingList<CRCell>();

            LeftButtonText = AppResources.ButtonText_Cancel;
            LeftButtonVisible = false;

            MiddleButtonText = AppResources.ButtonText_Delete;
            MiddleButtonVisible = false;

            RightButtonText = AppResources.ButtonText_Accept;
            RightButtonVisible = false;

            // ffg takes the navigation state's data context; screenDataContext is not assigned
            // here.
            ffg = _navigationState.DataContext;

            IsAdministrator = navigationState.IsAdmin();
            IsDebugMode = Global.Flags.IsDebug;
            IsConsultant = navigationState.IsConsultant();

            // The bounds span the whole DateTime range, so nothing is restricted unless these
            // properties are set again.
            MaximumDate = new DateTime(9999, 12, 31);
            MinimumDate = new DateTime(1, 1, 1);

            var theme = Xamarin.Essentials.AppInfo.RequestedTheme;
            ////Dark    => The app or device framework is using a dark color scheme. - 2
            ////Light	=> The app or device framework is using a light color scheme. - 1
            ////Unspecified => The app or device framework is using the default operating system color scheme.
            Color bannertextcolor = Color.FromHex("#000000");
            // Only Dark selects the white banner and white icon; Light and Unspecified both use
            // the default banner and the black icon colour.
            if (theme == AppTheme.Dark)
            {
                BottomBannerImage = ImageSource.FromFile("JALMEDORBottomBannerwithwhite72ppi.png");
                bannertextcolor = Color.FromHex("#FFFFFF");
            }
            else
                BottomBannerImage = ImageSource.FromFile("JALMEDORBottomBanner72ppi.png");

            PlatformSpecificHomeIcon = new FontImageSource
            {
                FontFamily = "MaterialFontFamily",
                Glyph = HomeIconId,
                Size = 36.00,
                Color = bannertextcolor
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is passed. The
        /// setters in this class pass their property names explicitly instead.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName]string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        // Refreshes any data structures used to generate content.
        public virtual void RefreshData()
        {
        }

        public void ResetData()
        {
            return;
        }

        /// <summary>
        /// Builds a new command on each get that awaits the coordinator's Home navigation. The
        /// property is virtual, so a screen can supply a different command.
        /// </summary>
        public virtual ICommand HomeButtonClicked
        {
            get
            {
                return new Command(async () =>
                {
                await navigationState.navigationCoordinator.Home();
                });
            }
        }

        private bool _isAdministrator;
        public bool IsAdministrator
        {
            get => _isAdministrator;
            set
            {
                _isAdministrator = value;
                OnPropertyChanged("IsAdministrator");
            }
        }

        private bool _isConsultant;
        public bool IsConsultant
        {
            get => _isConsultant;
            set
            {
                _isConsultant = value;
                OnPropertyChanged("IsConsultant");
            }
        }

        private bool isDebugMode;
        public bool IsDebugMode
        {
            get => isDebugMode;
            set
            {
                isDebugMode = value;
                OnPropertyChanged("IsDebugMode");
            }
        }

        private DateTime _maximumDate;
        public DateTime MaximumDate
        {
            get => _maximumDate;
            set
            {
                _maximumDate = value;
                OnPropertyChanged("MaximumDate");
            }
        }

        private DateTime _minimumDate;
        public DateTime MinimumDate
        {
            get => _minimumDate;
            set
            {
                _minimumDate = value;
                OnPropertyChanged("MinimumDate");
            }
        }

        private bool _leftButtonVisible;
        public bool LeftButtonVisible
        {
            get => _leftButtonVisible;
            set
            {
                _leftButtonVisible = value;
                OnPropertyChanged("LeftButtonVisible");
            }
        }

        private string _leftButtonText;
        public string LeftButtonText
        {
            get => _leftButtonText;
            set
            {
                _leftButtonText = value;
                OnPropertyChanged("LeftButtonText");
            }
        }

        private bool _middleButtonVisible;
        public bool MiddleButtonVisible
        {
            get => _middleButtonVisible;
            set
            {
                _middleButtonVisible = value;
                OnPropertyChanged("MiddleButtonVisible");
            }
        }

        private string _middleButtonText;
        public string MiddleButtonText
        {
            get => _middleButtonText;
            set
            {
                _middleButtonText = value;
                OnPropertyChanged("MiddleButtonText");
            }
        }

        private bool _rightButtonVisible;
        public bool RightButtonVisible
        {
            get => _rightButtonVisible;
            set
            {
                _rightButtonVisible = value;
                OnPropertyChanged("RightButtonVisible");
            }
        }

        private string _rightButtonText;
        public string RightButtonText
        {
            get => _rightButtonText;
            set
            {
                _rightButtonText = value;
                OnPropertyChanged("RightButtonText");
            }
        }


        private async Task<FileReferenceData> StorePhotoAsync_OLD(FileResult photo, bool fromCamera)
        {
            // Takes a FileResult directly, and a null photo returns null. Unlike StorePhotoAsync
            // it never compresses, and it includes the saved record in the returned data.
            if (photo == null)
            {
                // canceled
                return null;
            }

            // save the file into local storage
            string filereferencepath = "";
            Guid fileReferenceID;

            // For a camera photo, the ID is parsed from the file name up to its first '.'. A name
            // with no '.' makes Remove throw, and a prefix that is not a GUID string makes the
            // Guid constructor throw; a picked file gets a fresh GUID instead.
            if (fromCamera)
            {
                string filename = photo.FileName;
                int index = filename.IndexOf('.');
                string prefix = filename.Remove(index);
                fileReferenceID = new Guid(prefix);
                filereferencepath = Path.Combine(Global.dataDirectory, Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder, fileReferenceID.ToString() + ".jpg");
            }
            else
            {
                fileReferenceID = Guid.NewGuid();
                filereferencepath = Path.Combine(Global.dataDirectory, Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder, fileReferenceID.ToString() + ".jpg");
            }


            // The record is created only after the copy has finished and both streams are closed.
            using (var stream = await photo.OpenReadAsync())
            {
                using (var newStream = File.OpenWrite(filereferencepath))
                {
                    await stream.CopyToAsync(newStream);
                }
            }

            FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.CreateFromFile(filereferencepath, fileReferenceID);

            FileReferenceDB_Manager.Save(fileReferenceDB);

            // Return
            FileReferenceData fileReferenceData = new FileReferenceData();
            fileReferenceData.fileReferenceID = fileReferenceID;
            fileReferenceData.fileReferencePath = filereferencepath;
            fileReferenceData.fileReferenceDB = fileReferenceDB;
            return fileReferenceData;
        }

        private async Task<FileReferenceData> StorePhotoAsync(string localFileName, bool fromCamera, bool reduceImageSizes)
        {
            // Only an empty string is treated as a cancel. Both callers pass the path that the
            // media plugin returned.
            if (localFileName == "")
            {
                // canceled
                return null;
            }
            // save the file into local storage
            string filereferencepath = "";
            // Each stored photo gets a new GUID, used both as the file name with ".jpg" and as the
            // FileReferenceDB ID. The file sits under Global.dataDirectory and the
            // ClientDeviceUserDB's relative storage folder.
            Guid fileReferenceID = Guid.NewGuid();
            filereferencepath = Path.Combine(Global.dataDirectory, Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder, fileReferenceID.ToString() + ".jpg");

            using (var stream = File.OpenRead(localFileName))
            {
                using (var newStream = File.OpenWrite(filereferencepath))
                {
                    await stream.CopyToAsync(newStream);
                }
            }

            if (reduceImageSizes)
            {
                FileInfo fi = new FileInfo(filereferencepath);
                // Files over 10,000,000 bytes get 10 and all others get 20. For example, a
                // 12,000,000-byte copy is passed 10 and a 4,000,000-byte copy is passed 20; the
                // size checked is that of the copy before compression.
                int PercentageToSave = 20;
                if (fi.Length > 10000000)
                {
                    PercentageToSave = 10;
                }
                // Source and destination are the same path, so the compressed output replaces the
                // stored copy before its record is created.
                DependencyService.Get<Helper.IImageCompressionService>().CompressImage(filereferencepath, filereferencepath, PercentageToSave);
            }
            // The record is built after any compression, so it is made from the file as finally
            // stored. The returned data carries only the ID and path, not this record.
            FileReferenceDB_Manager.Save(FileReferenceDB_Manager.CreateFromFile(filereferencepath, fileReferenceID));

            // Return
            FileReferenceData fileReferenceData = new FileReferenceData();
            fileReferenceData.fileReferenceID = fileReferenceID;
            fileReferenceData.fileReferencePath = filereferencepath;
            return fileReferenceData;
        }

        public async Task<FileReferenceData> TakePhoto(bool reduceImageSizes)
        {
            try
            {
                StoreCameraMediaOptions Options = new StoreCameraMediaOptions();
                Options.RotateImage = true;
                MediaFile photo = await CrossMedia.Current.TakePhotoAsync(Options);

                // A null MediaFile returns null without storing anything.
                if (photo != null)
                {
                    FileReferenceData retVal = await StorePhotoAsync(photo.Path, true, reduceImageSizes);
                    // The plugin's own file is deleted after copying, so only the GUID-named copy
                    // remains.
                    FileInfo fi = new FileInfo(photo.Path);
                    fi.Delete();
                    return retVal;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any exception from the camera, the copy, compression or the save is logged to
                // the console and reaches the caller as null, the same as a cancel.
                Console.WriteLine("CapturePhotoAsync THREW: " + ex.Message);
                return null;
            }
        }

        public async Task<FileReferenceData> AttachPicture(bool reduceImageSizes)
        {
            try
            {
                PickMediaOptions options = new PickMediaOptions();
                options.RotateImage = true;

                var result = await CrossMedia.Current.PickPhotoAsync(options);
                // If PickPhotoAsync returns null, reading Path throws and the catch below returns
                // null, so the caller cannot tell a cancel from a failure.
                FileReferenceData b = await StorePhotoAsync(result.Path, false, reduceImageSizes);
                return b;
            }
            catch (Exception ex)
            {
                Console.WriteLine("AttachPhotoAsync THREW: " + ex.Message);
                return null;
            }
        }



        protected void DisplayImageFile(object imageFile, List<string> validFileExtensions)
        {
            // Is this a FileReferenceDB or a path
            FileReferenceDB fileReferenceDB = imageFile as FileReferenceDB;
            // A FileReferenceDB is matched by the extension of its local file, lowercased and
            // without the dot, so validFileExtensions must hold entries like "jpg". "pdf" always
            // goes to the PDF screen, and a stored name ending in ".jgw.zip" that matches neither
            // check opens nothing.
            if (fileReferenceDB != null)
            {
                string localFileName = FileReferenceDB_Manager.LocalFileName(fileReferenceDB);
                string fileName = fileReferenceDB.fileName;
                string extension = Path.GetExtension(localFileName).ToLower().Replace(".", ""); ;
                if (extension == "pdf")
                {
                    this.navigationState.navigationCoordinator.DisplayPDFScreen(localFileName);
                }
                else if (validFileExtensions.Contains(extension))
                    this.navigationState.navigationCoordinator.DisplayImageScreen(localFileName, "Image");
                else if (fileName.ToLower().EndsWith(".jgw.zip"))
                {
                    // file cannot be displayed
                }
            }
            else
            {
                // Is this a local path
                string localFileName = imageFile as string;
                // A plain path is handled only if the file exists, and its extension is compared
                // case-sensitively with the dot. Only ".bmp", ".jpg" and ".pdf" open anything, so
                // "photo.JPG" is ignored, as is any object that is neither a FileReferenceDB nor a
                // string.
                if (localFileName != null)
                {
                    string extension = Path.GetExtension(localFileName);
                    if (File.Exists(localFileName) == true)
                    {
                        if (extension == ".bmp" || extension == ".jpg")
                        {
                            this.navigationState.navigationCoordinator.DisplayImageScreen(localFileName, "Image");
                        }
                        else if (extension == ".pdf")
                        {
                            this.navigationState.navigationCoordinator.DisplayPDFScreen(localFileName);
                        }
                    }
                }

            }
        }

        public virtual bool OnBackButtonPressed()
        {
            // The base returns true; a subclass overrides this to give its own answer when the
            // back button is pressed.
            return true;
        }
    }
}

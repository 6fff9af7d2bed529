/*
 * Backs the observation screens with bindable header cells (field, crop variety names, creation
 * date and creator, field image) and a ZoneDetails list of rows, each an ObservationDetails that
 * may carry one image. Subclasses fill these properties. AddZoneObservationDetail resolves a file
 * reference to either the local file or a placeholder marked for download, then appends the row,
 * so rows appear in call order. ObservationDetails raises PropertyChanged for Value, HasImage and
 * ImageSet, but reports ObservationCount changes through a callback keyed by Tag. ImageData pairs
 * what is shown with the file reference that a tap handler needs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;

using Xamarin.Forms;
using BelroVan.Services;

namespace BelroVan.ViewModels
{
    public class Observation_ViewModel : ViewModel_Base
    {
        protected string _UserID;

        private FieldDB fieldDB;
        public FieldDB FieldDB
        {
            get { return fieldDB; }
            set
            {
                fieldDB = value;
                OnPropertyChanged("FieldDB");
            }
        }

        private ObservableCollection<string> cropVarietyName;
        public ObservableCollection<string> CropVarietyName
        {
            get { return cropVarietyName; }
            set
            {
                cropVarietyName = value;
                OnPropertyChanged("CropVarietyName");
            }
        }


        private string createdDateCell;
        public string CreatedDateCell
        {
            get { return createdDateCell; }
            set
            {
                createdDateCell = value;
                OnPropertyChanged("CreatedDateCell");
            }
        }

        private string createdByCell;
        public string CreatedByCell
        {
            get { return createdByCell; }
            set
            {
                createdByCell = value;
                OnPropertyChanged("CreatedByCell");
            }
        }

        private ObservableCollection<ObservationDetails> zoneDetails;
        public ObservableCollection<ObservationDetails> ZoneDetails
        {
            get { return zoneDetails; }
            set
            {
                zoneDetails = value;
                OnPropertyChanged("ZoneDetails");
            }
        }

        private CRCell_Image1 _fieldImageCell;
        public CRCell_Image1 FieldImageCell
        {
            get { return _fieldImageCell; }
            set
            {
                _fieldImageCell = value;
                OnPropertyChanged("FieldImageCell");
            }
        }

        /// <summary>
        /// navigationState.ClientDeviceUserDB is read here and must be non-null. Both collections
        /// exist from construction on, so subclasses can Clear and Add without null checks.
        /// </summary>
        public Observation_ViewModel(NavigationState _navigationState) : base(_navigationState)
        {
            _UserID = Guid.Empty.ToString();
            // Overwrites the value from the line above, so _UserID ends as the string form of the
            // current device user's userid, readable by subclasses once base construction is done.
            this._UserID = this.navigationState.ClientDeviceUserDB.userid.ToString();

            ZoneDetails = new ObservableCollection<ObservationDetails>();
            CropVarietyName = new ObservableCollection<string>();
        }

        private ImageSource fieldImage;
        public ImageSource FieldImage
        {
            get { return fieldImage; }
            set
            {
                fieldImage = value;
                OnPropertyChanged("FieldImage");
            }
        }

        /// <summary>
        /// Appends one zone row: Label and zoneTag are copied in, and FileReferenceID decides the
        /// image. A null lookup, or a reference whose fileReferenceID is the all-zero Guid string,
        /// leaves HasImage false with an empty ImageSet, which hides the image control. Otherwise
        /// HasImage is true and exactly one ImageData is added.
        /// </summary>
        protected void AddZoneObservationDetail(string Label, string FileReferenceID, string zoneTag)
        {
            ObservationDetails od = new ObservationDetails();
            od.Label = Label;
            od.Tag = zoneTag;
            
            FileReferenceDB tmpFileRef = FileReferenceDB_Manager.getFileReference(FileReferenceID);
            if (tmpFileRef != null && tmpFileRef.fileReferenceID != Guid.Empty.ToString())
            {
                string tmpFileName = FileReferenceDB_Manager.LocalFileName(tmpFileRef);
                string extension = Path.GetExtension(tmpFileName);

                od.HasImage = true;

                // The extension test is case-sensitive. An existing file ending in ".JPG" or
                // ".png" takes the placeholder branch, and so does any path that is not on disk.
                if (File.Exists(tmpFileName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf")) 
                {
                    // The path string becomes an ImageSource through the Xamarin.Forms implicit
                    // conversion from string.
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
                    // Placeholder image with NeedsDownload set. The kept fileReferenceDB lets a
                    // tap handler fetch the real file.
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
        }
    }

    /// <summary>
    /// A fresh instance has an empty ImageSet and HasImage false, so rows without images need no
    /// extra setup.
    /// </summary>
    public class ObservationDetails : INotifyPropertyChanged
    {
        /// <summary>
        /// Label, Tag and the two prompts are plain auto-properties and raise no PropertyChanged
        /// when set.
        /// </summary>
        public string Label { get; set; }
        public string Tag { get; set; }
        public string TakePicturePrompt { get; set; }
        public string AttachPicturePrompt { get; set; }
        private string _observationCount;
        /// <summary>
        /// Setting this raises no PropertyChanged. It calls OnObservationCountChanged with Tag and
        /// the new value, and does nothing more when no callback is assigned.
        /// </summary>
        public string ObservationCount
        {
            get { return _observationCount; }
            set
            {
                _observationCount = value;
                OnObservationCountChanged?.Invoke(Tag, _observationCount);
            }
        }
        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }
        public ObservationCountChangedCallback OnObservationCountChanged { get; set; }
        
        private bool hasImage;
        public bool HasImage
        {
            get { return hasImage; }
            set
            {
                hasImage = value;
                OnPropertyChanged("HasImage");
            }
        }

        private ObservableCollection<ImageData> imageSet;
        public ObservableCollection<ImageData> ImageSet
        {
            get { return imageSet; }
            set
            {
                imageSet = value;
                OnPropertyChanged("ImageSet");
            }
        }

        public ObservationDetails()
        {
            ImageSet = new ObservableCollection<ImageData>();
            HasImage = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// displayImage holds either a local file path or the missing-image placeholder. In this file
    /// NeedsDownload is true only for the placeholder.
    /// </summary>
    public class ImageData
    {
        public ImageSource displayImage { get; set; }
        public bool NeedsDownload { get; set; }
        public FileReferenceDB fileReferenceDB { get; set; }
    }

}

/*
 * Drives the screen for one variable-rate zone observation on a field, in add, edit or view mode.
 * The constructor loads a VRZoneObservationObject, either new or by ID, and every later step reads
 * and writes its vrZoneObservationDB. RefreshData rebuilds the displayed state from that object:
 * the field and crop varieties, the five zone photo slots, the general field photo, notes,
 * creator, and whether a zone-map KMZ file exists for the field. The take and attach picture
 * commands record which slot was tapped and hand the resulting file to ImagePickerDone, which
 * writes the file reference ID into that slot before the screen is refreshed. Home and Back ask
 * for confirmation when VRZoneObservationObject_Manager reports changes, and Accept saves only
 * after a field is chosen.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;using System.Diagnostics;using System.Windows.Input;using System.Collections.ObjectModel;using Xamarin.Forms;using Plugin.Media;using Plugin.Media.Abstractions;
using BelroVan.ViewModels;using Newtonsoft.Json;using CyvaVan;using RenraTec;using RenraTec.Models;using RenraTec.Models.FileSync;using System.IO;
namespace BelroVan{public class VRZoneObservation_ViewModel :Observation_ViewModel { private IFarm _farm=null;
  /// <summary>
  /// sybebexMapKMZ is filled by GetSybebexMapForField. utmZone is worked out once from the farm and
  /// is passed to the map viewer.
  /// </summary>
  IFileSyncFile sybebexMapKMZ = null; int utmZone;
  int numberOfZoneMaps = 0;
  public bool HasSybebexMap { get { return hasSybebexMap; } set { hasSybebexMap = value; OnPropertyChanged("HasSybebexMap"); } }
  public bool KeepOriginalImageSize { get { return keepOriginalImageSize; } set { keepOriginalImageSize = value; OnPropertyChanged("KeepOriginalImageSize"); } }
    private FarmContactDB _FarmContactDB; public string _FarmContactID; 
    private VRZoneObservationObject vrzObj=null;
    private VRZoneObservationDB vrZoneObservationDB=null;
    private VRZoneObservationDB vrZoneObservationDB_Original=null;
    public string requestType="";
  private bool _isAdd = false;
  private bool hasSybebexMap = false;
  private bool keepOriginalImageSize = false; 
  private string notes;
  /// <summary>
  /// maxSize, maxWidth and maxHeight are set on every picture tap. They hold 0 when the original
  /// image size is to be kept.
  /// </summary>
  private long maxSize = 0;
  private long maxWidth = 0;
  private long maxHeight = 0;
  /// <summary>
  /// Holds the tag of the last picture button pressed. ImagePickerDone acts on "Zone1" to "Zone5"
  /// and "field"; any other tag leaves every slot unchanged.
  /// </summary>
  private string zoneForPicture = "";
    public string Notes { get { return notes; } set { notes = value;NoteTextChanged(value); OnPropertyChanged("Notes"); } }
  public string ScreenTitle { get {
      string theScreenTitle = "";
      // The "view" request type takes priority over add and edit.
      if (requestType == "view") {
        theScreenTitle = "View Observation";
      } else {
        theScreenTitle = _isAdd ? "Add Observation" : "Edit Observation";
      }
            return theScreenTitle; } }

  #region TopInfo Strip (Field, Crop, Created Date)
  VRZoneObservation_ViewModel_Args args = null;

  private FieldDB _field = null;
  private string _fieldName = null;
  private string _fieldLocation = null;
  private bool _showCropSelectLink = false;
  public FieldDB Field {
    get { return _field; }
    set { _field = value; OnPropertyChanged("Field"); }
  }

  public string FieldName {
    get { return _fieldName; }
    set { _fieldName = value; OnPropertyChanged("FieldName"); }
  }
  public string FieldLocation {
    get { return _fieldLocation; }
    set { _fieldLocation = value; OnPropertyChanged("FieldLocation"); }
  }
  public bool ShowCropSelectLink
  {
    get { return _showCropSelectLink; }
    set { _showCropSelectLink = value; OnPropertyChanged("ShowCropSelectLink"); }
  }

  private DateTime _createdDate;
  public DateTime CreatedDate
  {
    get { return _createdDate; }
    set { _createdDate = value; OnPropertyChanged("CreatedDate"); }
  }

  #endregion

  #region General Field Photo

  private ImageData _generalFieldImage = null;
  private bool _hasGeneralFieldImage = false;
  public ImageData GeneralFieldImage { get { return _generalFieldImage; } set { _generalFieldImage = value; OnPropertyChanged("GeneralFieldImage"); } }
    public bool HasGeneralFieldImage { get { return _hasGeneralFieldImage; } set { _hasGeneralFieldImage = value; OnPropertyChanged("HasGeneralFieldImage"); } }
  #endregion

    public VRZoneObservation_ViewModel(NavigationState navigationState, VRZoneObservation_ViewModel_Args _args) :base (navigationState)
    {
        // The empty-GUID value is overwritten a few lines down by the farm contact's ID. That step
        // needs navigationState.theFarmContact to be set.
        _FarmContactID = (Guid.Empty).ToString();
        requestType = "";
        zoneForPicture = "";
        args = _args;
        _FarmContactDB = navigationState.theFarmContact;
        _FarmContactID = _FarmContactDB.farmContactID;
        KeepOriginalImageSize = false;
        _farm = new Farm(navigationState.DataContext, navigationState.theFarm);
        // The UTM zone is kept as an int for the 2D map viewer used in SybebexMapButtonPressed.
        utmZone = IFarm_Manager.UtmZoneInt(_farm);

        if (args != null)
        {
            _isAdd = args.isAdd;
            vrzObj = new VRZoneObservationObject();
            //Is this a Add.
            if (_isAdd == true)
            {
                VRZoneObservationDB tempVRZoneObservationDB = new VRZoneObservationDB();
                tempVRZoneObservationDB.farmContactID = _FarmContactDB.farmContactID;
                // A new record starts with only the farm contact filled in.
                VRZoneObservationObject_Manager.LoadFromVRZoneObservationDB(vrzObj, tempVRZoneObservationDB,true);
            }else
            {//It is an Edit
                // In edit mode the stored record is looked up by the ID in the args.
                VRZoneObservationDB tempVRZoneObservationDB = VRZoneObservationDB_Manager.getVRZoneObservation(args.vrZoneObservationID);
                VRZoneObservationObject_Manager.LoadFromVRZoneObservationDB(vrzObj, tempVRZoneObservationDB,false);
            }
        }else
        {
            vrZoneObservationDB = null;
        }
       
        ShowCropSelectLink = false;
    }

  /// <summary>
  /// Looks only at files synced for this observation's field, skipping deleted ones. The file name
  /// must contain one of the listed phrases (case-insensitive, anywhere in the name, not only at
  /// the end) and end in .kmz. Leaves sybebexMapKMZ unchanged when the farm or field is null.
  /// </summary>
  private void GetSybebexMapForField()
  {
    // The repository is fetched even when the farm or field is null, in which case no search
    // follows.
    var fileSyncFileRepository = navigationState.DataContext.GetFileSyncFileRepository();

    if (_farm != null && Field != null)
    {
      // We will limit our search for WelsaRex to the the Field Assigned to the Observation
      var filesForField = fileSyncFileRepository.GetFileSyncFilesForField(_farm.FarmID, new Guid(Field.fieldID)).Where(fsf => !fsf.Deleted).ToList();

      // KMZ Zone Maps
      string[] validWelsaRexEndsWith = { "ZoneMap", "Zone Map", "SYBEBEX MAP", "WelsaRex", "SybebexMap", "Sybebex" };
      // Example: "North 40 Sybebex map.KMZ" matches through "Sybebex" and the case-insensitive extension
      // check. "Sybebex.kml" does not match.
      var validFiles = filesForField.Where(fsf => validWelsaRexEndsWith.Any(sn => CyvaVan.Helper.StringHelper.Contains(fsf.FileName, sn, StringComparison.OrdinalIgnoreCase)) && fsf.FileName.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase)).ToList();
      // Set to the count of matches, even when there are none.
      numberOfZoneMaps = validFiles.Count;

      // When several maps match, only the first in repository order is opened by
      // SybebexMapButtonPressed. numberOfZoneMaps still records how many matched.
      sybebexMapKMZ = validFiles.Count == 0 ? null : validFiles[0];

    }
  }

  /// <summary>
  /// Clears ZoneDetails and CropVarietyName before adding to them, so that repeated refreshes after
  /// each picture change do not pile up entries.
  /// </summary>
  public override void RefreshData()
    {

    ShowCropSelectLink = false;
    ZoneDetails.Clear();

    CropVarietyName.Clear();
        Field = VRZoneObservationDB_Manager.getField(vrzObj.vrZoneObservationDB);
        if (Field != null)
        {
      FieldName = Field.fieldName;
      FieldLocation = Field.landLocation;

      foreach (var cpv in vrzObj.cropPlantingVarietyList)
      {
        CropVarietyName.Add(cpv.cropVarietyName);
      }
    }
        else
        {
      // With no field found, crop varieties stay empty and the link to pick a field and crop is
      // shown instead.
      ShowCropSelectLink = true;
    }

    GetSybebexMapForField();
    // The map button's visibility follows the search just run, so it can change when the
    // observation's field changes.
    HasSybebexMap = sybebexMapKMZ == null ? false : true;

    // The stored value is a tick count, 100-nanosecond units, turned back into a DateTime.
    CreatedDate = new DateTime(vrzObj.vrZoneObservationDB.observationDateTicks);

    var creator = VRZoneObservationDB_Manager.getVRZoneObservationCreator(vrzObj.vrZoneObservationDB);
    // An empty creator leaves CreatedByCell at its previous value.
    if (!string.IsNullOrEmpty(creator))
    {
      CreatedByCell = creator;
    }

    
    //Zone1
    AddZoneObservationDetail("1-2", vrzObj.vrZoneObservationDB.fileReferenceIDZone1, "Zone1");

    //Zone2
    AddZoneObservationDetail("3-4", vrzObj.vrZoneObservationDB.fileReferenceIDZone2, "Zone2");

    //Zone3
    AddZoneObservationDetail("5-6", vrzObj.vrZoneObservationDB.fileReferenceIDZone3, "Zone3");

    //Zone4
    AddZoneObservationDetail("7-8", vrzObj.vrZoneObservationDB.fileReferenceIDZone4, "Zone4");

    //Zone5
    AddZoneObservationDetail("9-10", vrzObj.vrZoneObservationDB.fileReferenceIDZone5, "Zone5");

    //Field Image
    var generalFieldImageReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDField);

    // RemovePicture writes the empty-GUID string into a slot, and that value is treated here as no
    // photo.
    if (generalFieldImageReference != null && generalFieldImageReference.fileReferenceID != Guid.Empty.ToString())
    {
        HasGeneralFieldImage = true;
        var pathName = FileReferenceDB_Manager.LocalFileName(generalFieldImageReference);
        var extension = Path.GetExtension(pathName);
        // The extension test is exact and case-sensitive. For example, "photo.JPG" or a missing
        // file gets the "Image1Missing" placeholder with NeedsDownload set to true.
        if (File.Exists(pathName) && (extension == ".bmp" || extension == ".jpg" || extension == ".pdf"))
        {
            GeneralFieldImage = new ImageData()
            {
              displayImage = ImageSource.FromFile(pathName),
              NeedsDownload = false,
              fileReferenceDB = generalFieldImageReference
            };
        }
        else
        {
          GeneralFieldImage = new ImageData()
          {
            displayImage = ImageSource.FromFile("Image1Missing"),
            NeedsDownload = true,
            fileReferenceDB = generalFieldImageReference
          };

        }
    }
    else
    {
      HasGeneralFieldImage = false;
    }

    Notes = vrzObj.vrZoneObservationDB.notes;
  }

  public ICommand SelectFieldCropButtonPressed
  {
    get
    {
      return new Command(
      async () =>
            {
          // Opens the crop-planting picker on the shared vrzObj, so selections made there show up
          // on the next refresh.
          await navigationState.navigationCoordinator.DisplaySelectVRZoneCropPlantingsScreen(vrzObj, IsAdministrator);
        }
      );
    }
  }

  public ICommand TakePictureButtonPressed
  {
    get
    {
      // The command parameter names the slot: "Zone1" to "Zone5" or "field".
      return new Command<object>(
      async (object tag) =>
        {
          zoneForPicture = tag.ToString();
          if (!KeepOriginalImageSize)
          {
            maxSize = 400000;
            // Field photos get landscape limits of 1024x576, and zone photos get portrait limits
            // of 576x1024, both with a 400000 size limit.
            if (tag.ToString().Equals("field"))
            {
              maxWidth = 1024;
              maxHeight = 576;

            }
            else
            {
              maxWidth = 576;
              maxHeight = 1024;
            }
          }
          else
          {
            // Zero limits stand for keeping the original size.
            maxSize = 0;
            maxWidth = 0;
            maxHeight = 0;
          }
          try
          {
                    FileReferenceData photoData = await TakePhoto(true);  //decorate the photo, we need the GPSData for this photo.
                    // The location is requested before photoData is checked for null, so it is
                    // looked up even when no photo was taken.
                    var location = await Xamarin.Essentials.Geolocation.GetLocationAsync();

                    var gps = new GPSLocationDB();
                    gps.latitude = location.Latitude;
                    gps.longitude = location.Longitude;

            // A null result leaves the slots and the display unchanged.
            if (photoData != null) {
                        ImagePickerDone(photoData, zoneForPicture);
              RefreshData();
            }
          }
          catch (Exception ex)
          {
            // Any exception from the camera or the location lookup ends up here, so no slot is
            // updated for that tap.
            System.Console.WriteLine("CapturePhotoAsync THREW: " + ex.Message);
          }
        }
      );
    }
  }

  public ICommand AttachPictureButtonPressed
  {
    get
    {
      return new Command<object>(
      async (object tag) =>
        {
          zoneForPicture = tag.ToString();
          if (!KeepOriginalImageSize)
          {
            maxSize = 400000;
            if (tag.ToString().Equals("field"))
            {
              maxWidth = 1024;
              maxHeight = 576;

            }
            else
            {
              maxWidth = 576;
              maxHeight = 1024;
            }
          }
          else
          {
            maxSize = 0;
            maxWidth = 0;
            maxHeight = 0;
          }

          // Unlike the camera command, this path has no try/catch, so a failure from AttachPicture
          // leaves the command.
          FileReferenceData fileReferenceData = await AttachPicture(!KeepOriginalImageSize);
          if (fileReferenceData != null)
          {
            ImagePickerDone(fileReferenceData, zoneForPicture);
            RefreshData();
          }
        }
      );
    }
  }

  /// <summary>
  /// Stores the new file reference ID in the slot named by zoneForPicture. For a zone slot it also
  /// reloads the reference and puts the image into that zone's ImageSet. For "field" it only stores
  /// the ID and sets HasGeneralFieldImage, so fileReference stays null and the block below is
  /// skipped. The callers run RefreshData right after this, which rebuilds the display from the
  /// stored IDs.
  /// </summary>
  public void ImagePickerDone(FileReferenceData photoData, string zoneForPicture)
  {
    FileReferenceDB fileReference = null;
    // The index stays -1 only when fileReference stays null, so ZoneDetails is never indexed with
    // it.
    int imageSetIndex = -1;
    if (zoneForPicture.Equals("Zone1"))
    {
      vrzObj.vrZoneObservationDB.fileReferenceIDZone1 = photoData.fileReferenceID.ToString();

      fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone1);
      imageSetIndex = 0;
    }
    else if (zoneForPicture.Equals("Zone2"))
    {
      vrzObj.vrZoneObservationDB.fileReferenceIDZone2 = photoData.fileReferenceID.ToString();

      fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone2);
      imageSetIndex = 1;
    }
    else if (zoneForPicture.Equals("Zone3"))
    {
      vrzObj.vrZoneObservationDB.fileReferenceIDZone3 = photoData.fileReferenceID.ToString();

      fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone3);
      imageSetIndex = 2;
    }
    else if (zoneForPicture.Equals("Zone4"))
    {
      vrzObj.vrZoneObservationDB.fileReferenceIDZone4 = photoData.fileReferenceID.ToString();

      fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone4);
      imageSetIndex = 3;
    }
    else if (zoneForPicture.Equals("Zone5"))
    {
      vrzObj.vrZoneObservationDB.fileReferenceIDZone5 = photoData.fileReferenceID.ToString();
            
      fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone5);
      imageSetIndex = 4;
    }
    else if (zoneForPicture.Equals("field"))
    {
      vrzObj.vrZoneObservationDB.fileReferenceIDField = photoData.fileReferenceID.ToString();
      HasGeneralFieldImage = true;
    }

    if (fileReference != null)
    {
      var pathName = FileReferenceDB_Manager.LocalFileName(fileReference);
      var extension = Path.GetExtension(pathName);

      // HasImage is set even when the file is missing or has another extension. In that case the
      // ImageSet is left empty.
      ZoneDetails[imageSetIndex].ImageSet.Clear();
      ZoneDetails[imageSetIndex].HasImage = true;
      if (File.Exists(pathName))
      {
        if (extension == ".bmp" || extension == ".jpg" || extension == ".pdf")
        {
            ZoneDetails[imageSetIndex].ImageSet.Add(new ImageData()
            {
            displayImage = ImageSource.FromFile(pathName),
            NeedsDownload = false,
            fileReferenceDB = fileReference
          });
        }
      }
    }

  }
  #region Images

  //Because this is used in a ListView we have
  //to create a command that has this Entries Id
  //in the Command call and not on the Input
  public ICommand onImagePressed
  {
    get
    {
      return new Command<object>(
        (object Tag) =>
        {
          // Only a FileReferenceDB tag is handled, and any other tag is ignored.
          if (Tag is FileReferenceDB)
          {
            FileReferenceDB fileReferenceDB = Tag as FileReferenceDB;

            //load the image from file on the device
            var pathName = FileReferenceDB_Manager.LocalFileName(fileReferenceDB);
            var extension = Path.GetExtension(pathName);

            // Only .bmp and .jpg open in the image viewer. PDFs and any other extension do
            // nothing.
            if (extension == ".bmp" || extension == ".jpg") //Not a PDF
            {
              navigationState.navigationCoordinator.DisplayImageScreen(pathName, "Image");
            }
          }
        }
        );
    }
  }

  private void onImageDownloadPressed(object Tag)
  {
    DownloadAllFiles();
  }

  /// <summary>
  /// Builds one labelled download entry for each photo slot whose ID is neither null nor empty. A
  /// removed slot holds the empty-GUID string, which passes that test, so it is still looked up and
  /// added only if a reference comes back.
  /// </summary>
  private void DownloadAllFiles()
  {
    List<FileDownload_FileReferenceDB> AllFilesToDownload = new List<FileDownload_FileReferenceDB>();

    if (!string.IsNullOrEmpty(vrzObj.vrZoneObservationDB.fileReferenceIDZone1))
    {
      FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone1);
      if (fileReference != null)
      {
        AllFilesToDownload.Add(new FileDownload_FileReferenceDB(fileReference, "Zone1 Image"));
      }
    }
    if (!string.IsNullOrEmpty(vrzObj.vrZoneObservationDB.fileReferenceIDZone2))
    {
      FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone2);
      if (fileReference != null)
      {
        AllFilesToDownload.Add(new FileDownload_FileReferenceDB(fileReference, "Zone2 Image"));
      }
    }
    if (!string.IsNullOrEmpty(vrzObj.vrZoneObservationDB.fileReferenceIDZone3))
    {
      FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone3);
      if (fileReference != null)
      {
        AllFilesToDownload.Add(new FileDownload_FileReferenceDB(fileReference, "Zone3 Image"));
      }
    }
    if (!string.IsNullOrEmpty(vrzObj.vrZoneObservationDB.fileReferenceIDZone4))
    {
      FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone4);
      if (fileReference != null)
      {
        AllFilesToDownload.Add(new FileDownload_FileReferenceDB(fileReference, "Zone4 Image"));
      }
    }
    if (!string.IsNullOrEmpty(vrzObj.vrZoneObservationDB.fileReferenceIDZone5))
    {
      FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDZone5);
      if (fileReference != null)
      {
        AllFilesToDownload.Add(new FileDownload_FileReferenceDB(fileReference, "Zone5 Image"));
      }
    }
    if (!string.IsNullOrEmpty(vrzObj.vrZoneObservationDB.fileReferenceIDField))
    {
      FileReferenceDB fileReference = FileReferenceDB_Manager.getFileReference(vrzObj.vrZoneObservationDB.fileReferenceIDField);
      if (fileReference != null)
      {
        AllFilesToDownload.Add(new FileDownload_FileReferenceDB(fileReference, "Field Image"));
      }
    }

    var downloadedCount = AllFilesToDownload.Count;
  }

  public ICommand onDeleteImagePressed
  {
    get
    {
      return new Command<object>(
        async (object Tag) =>
        {
          ImageData iData = Tag as ImageData;
          if (iData != null)
          {
            // The reference is read from the tapped ImageData before the prompt opens, so the
            // callback works with that ID alone.
            var fileReferenceDB = iData.fileReferenceDB as FileReferenceDB;
            var removeFileReferenceID = fileReferenceDB.fileReferenceID;
            // The first button, labelled "Don't Remove it", has no action. The removal is passed
            // as the second callback.
            await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove this Picture", "Don't Remove it", "Remove it", null,
              () =>
              {
                //Try and Remove it from the weed Observation
                if (_isAdd)
                {
                  if (RemovePicture(removeFileReferenceID))
                  {
                    RefreshData();
                  }
                }
                else
                {
                  if (RemovePicture(removeFileReferenceID))
                  {
                    RefreshData();
                  }
                }
              }
            );
          }
        }
        );
    }
  }

  /// <summary>
  /// Checks the slots in order Zone1 to Zone5 and then field, and clears only the first one whose
  /// ID matches. It returns false when nothing matches or the record is null, and then the callers
  /// skip the refresh.
  /// </summary>
  private bool RemovePicture(string removeFileReferenceID)
  {
    bool RemovedIt = false;

    if (vrzObj.vrZoneObservationDB != null)
    {
      if (vrzObj.vrZoneObservationDB.fileReferenceIDZone1.Equals(removeFileReferenceID))
      {
        vrzObj.vrZoneObservationDB.fileReferenceIDZone1 = Guid.Empty.ToString(); 
        RemovedIt = true;
      }else if (vrzObj.vrZoneObservationDB.fileReferenceIDZone2.Equals(removeFileReferenceID))
      {
        vrzObj.vrZoneObservationDB.fileReferenceIDZone2 = Guid.Empty.ToString();
        RemovedIt = true;
      }
      else if (vrzObj.vrZoneObservationDB.fileReferenceIDZone3.Equals(removeFileReferenceID))
      {
        vrzObj.vrZoneObservationDB.fileReferenceIDZone3 = Guid.Empty.ToString();
        RemovedIt = true;
      }
      else if (vrzObj.vrZoneObservationDB.fileReferenceIDZone4.Equals(removeFileReferenceID))
      {
        vrzObj.vrZoneObservationDB.fileReferenceIDZone4 = Guid.Empty.ToString();
        RemovedIt = true;
      }
      else if (vrzObj.vrZoneObservationDB.fileReferenceIDZone5.Equals(removeFileReferenceID))
      {
        vrzObj.vrZoneObservationDB.fileReferenceIDZone5 = Guid.Empty.ToString();
        RemovedIt = true;
      }
      else if (vrzObj.vrZoneObservationDB.fileReferenceIDField.Equals(removeFileReferenceID))
      {
        vrzObj.vrZoneObservationDB.fileReferenceIDField = Guid.Empty.ToString();
        RemovedIt = true;
      }
    }

    return RemovedIt;
  }

  private void DataChanged()
  {

  }


  #endregion
  public override ICommand HomeButtonClicked
  {
    get
    {
      return new Command(async () =>
      {
        // The change check is made on the whole VRZoneObservationObject by its manager, not on the
        // notes field alone.
        if (!VRZoneObservationObject_Manager.ChangesExist(vrzObj))
        {
          await navigationState.navigationCoordinator.Home();
        }
        else
        {
          navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving?", "Don't Go Home", "Go Home", null,
            async () =>
            {
              await navigationState.navigationCoordinator.Home();
              return;
            }
            );
        }
      });
    }
  }


  public void BackButtonPressed()
    {
      
    // Navigates back at once when nothing has changed, and otherwise only after the user confirms.
    if (!VRZoneObservationObject_Manager.ChangesExist(vrzObj))
    {
      navigationState.navigationCoordinator.Back();
    }
    else
    {
      navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null,
        () =>
        {
          navigationState.navigationCoordinator.Back();
          return;
        }
        );
    }

  }

    public ICommand CancelButtonPressed
    {
        // Cancel goes back without any change check or prompt.
        get { return new Command(() => { navigationState.navigationCoordinator.Back(); }); }
    }

    public ICommand DeleteButtonPressed
    {
        get
        {
            return new Command( () =>
            {
                var title = "Warning";
                var message = "Are you sure you want to remove this VR Zone Observation?";
                var okButtonText = "Don't Remove it";
                var cancelButtonText = "Remove it";

                navigationState.navigationCoordinator.DisplayMessage(title,message,okButtonText,cancelButtonText, null,
                  () =>
                  {
                    // Runs only from the confirming callback. The record is deleted before the
                    // screen goes back.
                    DeleteVRZoneObservation();
                    return;
                  });
            });
        }
    }

    private void DeleteVRZoneObservation()
    {
      VRZoneObservationDB_Manager.Delete(vrzObj.vrZoneObservationDB);
      
      navigationState.navigationCoordinator.Back();
    }

    public ICommand AcceptButtonPressed
    {
        get
        {
            return new Command(() =>
            {
                // Saving needs a loaded field with a non-empty name. Without one, the user is
                // warned and nothing is written.
                if (vrzObj.fieldDB == null 
                 || String.IsNullOrEmpty(vrzObj.fieldDB.fieldName))
                {
                    //The minimum at this point is to have a field selected, if not, send a Popup and exit
                    navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select a Field and Crop prior to saving this record.",
                        "Ok","",null,null);
                    return;
                }

                // Copies the notes in again before saving. Only vrZoneObservationDB is passed to
                // Save here.
                vrzObj.vrZoneObservationDB.notes = Notes;
                VRZoneObservationDB_Manager.Save(vrzObj.vrZoneObservationDB);

                navigationState.navigationCoordinator.Back();
            });

        }
    }

    void NoteTextChanged(string text)
    {
        // Writes into the record on every keystroke, so the change checks in Home and Back see
        // note edits.
        vrzObj.vrZoneObservationDB.notes = text;
    }

  public ICommand SybebexMapButtonPressed
  {
    get
    {

      return new Command(
      async () =>
      {
        var files = new List<GenericMap_FileSyncFile>();

        if (sybebexMapKMZ != null)
        {
          // Reloads the file before it is shown. When no map matched the field, the command does
          // nothing.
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

  }


  public class VRZoneObservation_ViewModel_Args
  {
    /// <summary>
    /// Used to load the record only when isAdd is false.
    /// </summary>
    public string vrZoneObservationID { get; set; }
    public bool isAdd { get; set; }
  }

}

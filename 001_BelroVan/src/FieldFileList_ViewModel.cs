/*
 * Browses a field's synced files one folder at a time, starting at "MobileApp", and lets the user
 * check files to view in 2D or 3D, or to delete. RefreshData reads the field's non-deleted entries
 * through GetFileSyncFilesForDirectory for currentDirectory, splitting them into DirectoryList for
 * subfolders and FieldFiles for viewable files. currentDirectory changes only through the up and
 * folder commands. SelectedFieldFiles holds checked rows across folder changes: CheckBoxTapped
 * keeps it in step, RefreshData re-applies it to new rows, and the view commands read from it.
 * Several commands share the base CommandHandlerIsRunning flag, so a second tap is ignored while
 * one is running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Windows.Input;
using RenraTec.Models;
using RenraTec.Helper;
using RenraTec.Models.FileSync;
using RenraTec.TD;
using RenraTec;

namespace BelroVan
{
    public class FieldFileList_ViewModel : ViewModel_Base
    {
        private FarmDB _FarmDB;
        private FieldDB _fieldDB;
        private CRDataContext localDataContext;
        /// <summary>
        /// Zone number parsed from the farm's utmZone text on each RefreshData call; it is 0 when
        /// the text cannot be parsed, and it is passed to the map viewers opened here.
        /// </summary>
        private int utmZone;

        /// <summary>
        /// Checked rows kept across folder changes and refreshes. Unlike FieldFiles, RefreshData
        /// does not clear it, so the view commands can act on files checked in several folders.
        /// </summary>
        private List<FieldFileList_Data> SelectedFieldFiles = new List<FieldFileList_Data>();
        /// <summary>
        /// Relative path of the folder being listed. "MobileApp" is the root: there the up button
        /// is hidden and UpDirectoryCellPressed does nothing.
        /// </summary>
        private string currentDirectory = "MobileApp";

        private ObservableCollection<FieldFileList_Data> fieldFiles;
        private ObservableCollection<DirectoryList_Data> directoryList;
        private bool upDirectoryVisible;
        private bool _hasFilesAvailable;

        public FieldDB _FieldDB
        {
            get { return _fieldDB; }
            set { _fieldDB = value; OnPropertyChanged("_FieldDB"); }
        }
        public ObservableCollection<FieldFileList_Data> FieldFiles
        {
            get { return fieldFiles; }
            set
            {
                fieldFiles = value;
                OnPropertyChanged("FieldFiles");
            }
        }

        public ObservableCollection<DirectoryList_Data> DirectoryList
        {
            get { return directoryList; }
            set
            {
                directoryList = value;
                OnPropertyChanged("DirectoryList");
            }
        }

        public bool UpDirectoryVisible
        {
            get { return upDirectoryVisible; }
            set { upDirectoryVisible = value; OnPropertyChanged("UpDirectoryVisible"); }
        }

        public bool HasFilesAvailable
        {
            get { return _hasFilesAvailable; }
            set { _hasFilesAvailable = value; OnPropertyChanged("HasFilesAvailable"); }
        }


        /// <summary>
        /// Derived from HasFilesAvailable and IsDebugMode; it raises no change notification of its
        /// own.
        /// </summary>
        public bool ShowDebugButtons { get { return HasFilesAvailable && IsDebugMode; } }

        /// <summary>
        /// Both collections are created before RefreshData runs, because RefreshData clears them
        /// first. RefreshData then replaces _FarmDB with navigationState.theFarm, so the farmDB
        /// argument is used only until that call.
        /// </summary>
        public FieldFileList_ViewModel(BelroVan.NavigationState navigationState, FarmDB farmDB, FieldDB fieldDB) : base(navigationState)
        {
            _FarmDB = farmDB;
            _FieldDB = fieldDB;
            this.localDataContext = navigationState.DataContext;

            FieldFiles = new ObservableCollection<FieldFileList_Data>();
            DirectoryList = new ObservableCollection<DirectoryList_Data>();
            RefreshData();
        }

        /// <summary>
        /// Returns the non-deleted entries, both files and folders, that sit directly inside
        /// directoryRelativePath. For "MobileApp", an entry with RelativePath "MobileApp\Maps"
        /// leaves "Maps" and is kept, while "MobileApp\Maps\Old" leaves "Maps\Old" and is dropped.
        /// The repository is queried for the whole field on every call.
        /// </summary>
        private List<IFileSyncFile> GetFileSyncFilesForDirectory(string directoryRelativePath)
        {
            List<IFileSyncFile> ret = new List<IFileSyncFile>();
            List<IFileSyncFile> fswaFiles = ffg.GetFileSyncFileRepository().GetFileSyncFilesForField(new Guid(_FarmDB.farmID), new Guid(_FieldDB.fieldID), false, "").Where(fsf => !fsf.Deleted).ToList();

            foreach (var file in fswaFiles)
            {
                string relativePath = ((ExtendableString)file.RelativePath).ToString();
                // files in this directory will have RelativePath equal to directoryRelativePath If relativePath contains directoryRelativePath
                // and trimmed version of relativePath starting with directoryRelativePath 
                // doesn't contain a '\' then this file belongs in this directory
                if (relativePath != directoryRelativePath && relativePath.StartsWith(directoryRelativePath))
                {
                    string trimmedPath = relativePath.Substring(directoryRelativePath.Length, relativePath.Length - directoryRelativePath.Length).TrimStart('\\').TrimStart('\\');
                    if (!trimmedPath.Contains("\\"))
                    {
                        ret.Add(file);
                    }
                }
            }



            return ret;

        }

        public override void RefreshData()
        {
            // Both lists are emptied first because the loops below only append.
            FieldFiles.Clear();
            DirectoryList.Clear();

            _FarmDB = this.navigationState.theFarm;

            int utmZoneInt = 0;
            // Removes "utm", "zone" and "S" in any case, so "UTM Zone 14S" becomes "14". Because
            // the "S" removal ignores case, every lowercase s is removed as well. If what remains
            // is not a plain integer, TryParse leaves utmZoneInt at 0.
            int.TryParse(_FarmDB.utmZone.Replace("utm", "", System.StringComparison.OrdinalIgnoreCase).Replace("zone", "", System.StringComparison.OrdinalIgnoreCase).Replace("S", "", System.StringComparison.OrdinalIgnoreCase).Trim(), out utmZoneInt);
            utmZone = utmZoneInt;


            // Sorted once by name, so both folders and files appear in alphabetical order.
            List<IFileSyncFile> fswaFiles = GetFileSyncFilesForDirectory(currentDirectory).OrderBy(x => x.FileName).ToList();

            if (currentDirectory != "MobileApp")
            {
                UpDirectoryVisible = true;
            }
            else
            {
                UpDirectoryVisible = false;
            }

            foreach (IFileSyncFile directory in fswaFiles.Where(t => t.IsDirectory == true).ToList())
            {
                DirectoryList_Data directoryCell= new DirectoryList_Data();
                directoryCell.FileName = directory.FileName;
               string path= ((ExtendableString)directory.RelativePath).ToString();
                // The folder's own relative path becomes the tag that DirectoryCellPressed
                // navigates into.
                directoryCell.Tag = path;
                
                DirectoryList.Add(directoryCell);
            }
            // Any non-folder entry sets this to true, even one whose extension is not in the list
            // below, so the debug buttons can show while FieldFiles is empty.
            HasFilesAvailable = false;



            foreach (IFileSyncFile fieldFile in fswaFiles)
            {
                if(fieldFile.IsDirectory == true) {
                    continue;
                }
                HasFilesAvailable = true;
                string ext = Path.GetExtension(fieldFile.FileName).ToLower().TrimStart('.');
                // Only these extensions get a row; the test uses the lowercased extension without
                // its dot.
                if (new[] { "txt", "bmp", "shp", "kmz", "kml", "grd" }.Contains(ext))
                {
                    // Restores the checkbox for files checked earlier by matching on FilePath, so
                    // checks survive refreshes and folder changes.
                    bool IsSelected = SelectedFieldFiles.Any(x => (ExtendableString)x.Tag.FilePath == (ExtendableString)fieldFile.FilePath);

                    FieldFiles.Add(new FieldFileList_Data { FileName = fieldFile.FileName, Icon = BelroVan.Helper.ImageHelper.GetImageForFileExtension(ext), Selected = IsSelected, Tag = fieldFile });

                }
            }
        }


        public ICommand UpDirectoryCellPressed
        {
            get
            {
                return new Command(() =>
                {
                    if (currentDirectory != "MobileApp")
                    {
                        // Drops the last path segment, so "MobileApp\Maps\Old" becomes
                        // "MobileApp\Maps". If there is no backslash after the first character,
                        // the path stays the same and no refresh happens.
                        int index = currentDirectory.LastIndexOf("\\");
                        if (index > 0)
                        {
                            currentDirectory = currentDirectory.Substring(0, index);
                            currentDirectory = currentDirectory.TrimEnd('\\').TrimEnd('\\');
                            RefreshData();
                        }
                    }
                });
            }

        }

        public ICommand DirectoryCellPressed
        {
            get
            {
                return new Command<object>((tag) =>
                {                    
                    // The tag is the folder's RelativePath set in RefreshData, and the listing is
                    // rebuilt for that folder.
                    string relativePath = tag as string;
                    currentDirectory = relativePath;
                    RefreshData();
                });
            }

        }

        /// <summary>
        /// For users who are not consultants, a .kmz whose name contains one of the keywords, in
        /// any case, is shown as "SybebexMap.kmz"; any other name is returned as is.
        /// </summary>
        string ShortenFileName(string fullFileName)
        {
            string shortFileName = fullFileName;

            string[] fileNameKeyWords = { "ZoneMap", "Zone Map", "SYBEBEX MAP", "WELSAREX", "SybebexMap", "Sybebex" };

            if (!IsConsultant && fileNameKeyWords.Any(t => fullFileName.Contains(t, System.StringComparison.OrdinalIgnoreCase)))
            {
                if (fullFileName.EndsWith(".kmz", System.StringComparison.OrdinalIgnoreCase))
                {
                    shortFileName = "SybebexMap.kmz";
                }
            }

            return shortFileName;
        }

        public ICommand DeleteSelectedFilesButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning == true)
                        return;

                    CommandHandlerIsRunning = true;

                    try
                    {
                        // Collects checked rows from FieldFiles, which holds only the current
                        // folder, rather than from SelectedFieldFiles. For a shapefile, it also
                        // queues the field's files with the same name and the .dbf, .shx, .GKT_VAF
                        // and .prj extensions. These are matched by exact, case-sensitive name
                        // among all the field's files, so "Boundary.shp" pulls in "Boundary.dbf"
                        // and the others.
                        List<IFileSyncFile> filesToDelete = new List<IFileSyncFile>();
                        List<IFileSyncFile> fswaFiles = ffg.GetFileSyncFileRepository().GetFileSyncFilesForField(new Guid(_FarmDB.farmID), new Guid(_FieldDB.fieldID), false, "").Where(fsf => !fsf.Deleted).ToList();

                        foreach (var s in FieldFiles)
                        {
                            if (s.Selected)
                            {
                                if (s.Tag != null)
                                {
                                    IFileSyncFile file = s.Tag as IFileSyncFile;

                                    if(file != null)
                                    {
                                        filesToDelete.Add(file);
                                    }
                                    // The test looks for ".shp" anywhere in the lowercased path,
                                    // not only at its end.
                                    if (file.FilePath.ToString().ToLower().Contains (".shp"))
                                    {
                                        string dbfFileName = Path.ChangeExtension(file.FileName, ".dbf");
                                        IFileSyncFile server_file = fswaFiles.Where(x => x.FileName == dbfFileName).FirstOrDefault();
                                        if (server_file != null)
                                        {
                                            filesToDelete.Add(server_file);
                                        }

                                        string shxFileName = Path.ChangeExtension(file.FileName, ".shx");
                                        server_file = fswaFiles.Where(x => x.FileName == shxFileName).FirstOrDefault();
                                        if (server_file != null)
                                        {
                                            filesToDelete.Add(server_file);
                                        }

                                        string gkt_vaf_FileName = Path.ChangeExtension(file.FileName, ".GKT_VAF");
                                        server_file = fswaFiles.Where(x => x.FileName == gkt_vaf_FileName).FirstOrDefault();
                                        if (server_file != null)
                                        {
                                            filesToDelete.Add(server_file);
                                        }

                                        string prjFileName = Path.ChangeExtension(file.FileName, ".prj");
                                        server_file = fswaFiles.Where(x => x.FileName == prjFileName).FirstOrDefault();
                                        if (server_file != null)
                                        {
                                            filesToDelete.Add(server_file);
                                        }
                                    }

                                }
                            }
                        }

                        if (filesToDelete.Count > 0)
                        {


                            // The deletion and the refresh run only when the dialog invokes this
                            // delegate. The refresh is posted to the main thread because it
                            // rewrites collections the page is bound to.
                            DisplayMessageButtonPressedDelegate deleteSelectedButtonPressedDelegate = async () =>
                            {
                                await DeleteSelectedFiles(filesToDelete);
                                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => {
                                    RefreshData();
                                });

                            };
                            // Awaiting the dialog keeps the busy flag set until it returns. The
                            // flag is cleared after the catch, so an exception does not leave
                            // later taps ignored.
                            await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to delete the selected files?", "No", "Yes", null, deleteSelectedButtonPressedDelegate);
                        }
                    }
                    catch (Exception ex)
                    {
                        Global.Logger.LogError("Exception during FieldFileList_ViewModel.DeleteSelectedFilesButtonPressed - " + ex.Message);
                    }

                    CommandHandlerIsRunning = false;

                });
            }
        }

        /// <summary>
        /// GetFileSyncClient(false) is run to completion, blocking the calling thread, before
        /// navigationState.FileSyncClient is used for DeleteFiles.
        /// </summary>
        private async Task DeleteSelectedFiles(List<IFileSyncFile> filesToDelete)
        {
            navigationState.GetFileSyncClient(false).GetAwaiter().GetResult();
            await navigationState.FileSyncClient.DeleteFiles(filesToDelete);
        }

        public ICommand ViewSelectedFilesPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning == true)
                        return;

                    CommandHandlerIsRunning = true;

                    List<GenericMap_FileSyncFile> filesToDisplay = new List<GenericMap_FileSyncFile>();
                    // Reads SelectedFieldFiles, so files checked in other folders are included;
                    // entries whose Selected has since been cleared are skipped.
                    foreach (var s in SelectedFieldFiles)
                    {
                        if (s.Selected)
                        {
                            IFileSyncFile fswaFile = s.Tag;
                            filesToDisplay.Add(new GenericMap_FileSyncFile(fswaFile));
                        }
                    }

                    // On iOS, more than 12 files only shows a message and opens nothing, while
                    // other platforms have no cap. When there are no files, nothing opens on any
                    // platform.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        if (filesToDisplay.Count > 12)
                        {
                            await navigationState.navigationCoordinator.DisplayMessage("Too Many Files", "A maximum 12 files may be viewed in 2D", "Ok");
                        }
                        else
                        {

                            if (filesToDisplay.Count > 0)
                            {
                                await navigationState.navigationCoordinator.DisplayFileSyncFiles(filesToDisplay, GenericMap_ViewerType.Type2D, null, utmZone);
                            }

                        }
                    }
                    else
                    {
                        if (filesToDisplay.Count > 0)
                        {
                            await navigationState.navigationCoordinator.DisplayFileSyncFiles(filesToDisplay, GenericMap_ViewerType.Type2D, null, utmZone);
                        }
                    }

                    CommandHandlerIsRunning = false;
                });
            }
        }


        public void ResetUploadErrorsButtonPressed()
        {
            // Passes straight through to the cached file repository's ResetUploadErrors.
            ffg.GetFileSyncCachedFileRepository().ResetUploadErrors();

        }

        public ICommand FileCellPressed
        {
            get
            {
                return new Command<object>(async (tag) => {

                    if (CommandHandlerIsRunning == true)
                        return;

                    CommandHandlerIsRunning = true;
                    if (tag != null)
                    {
                        IFileSyncFile file = (IFileSyncFile)tag;

                        if (file.FileName.Equals("elevation.grd", System.StringComparison.OrdinalIgnoreCase))
                        {
                         
                            IFileSyncFile grdFile = file;
                            List<IFileSyncFile> files = new List<IFileSyncFile>();
                            List<GenericMap_FileSyncFile> mapFiles = new List<GenericMap_FileSyncFile>();
                            foreach (IFileSyncFile f in files)
                            {
                                GenericMap_FileSyncFile mapFile = new GenericMap_FileSyncFile(f);
                                mapFiles.Add(mapFile);
                            }

                            GenericMap_FileSyncFile overlayFile = new GenericMap_FileSyncFile(grdFile);
                        }
                        else
                        {

                            // Any file other than elevation.grd opens on its own in the 2D viewer
                            // with the farm's UTM zone.
                            List<GenericMap_FileSyncFile> mapFiles = new List<GenericMap_FileSyncFile>();
                            GenericMap_FileSyncFile mapFile = new GenericMap_FileSyncFile(file);
                            mapFiles.Add(mapFile);
                            await navigationState.navigationCoordinator.DisplayFileSyncFiles(mapFiles, GenericMap_ViewerType.Type2D, null, utmZone);
                        }
                    }
                    // Cleared whether or not a tag arrived, so the next tap is accepted once the
                    // viewer call returns.
                    CommandHandlerIsRunning = false;

                });
            }
        }

        public ICommand ViewSelectedFilesIn3DButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    // Files in SelectedFieldFiles that are checked, and whose lowercased extension
                    // (dot included) is in TDExtensionHelper's supported list, become layers. An
                    // Elevation.grd found in SelectedFieldFiles, checked or not, becomes the
                    // overlay.
                    IFileSyncFile overlayFile = null;
                    List<IFileSyncFile> zipFiles = new List<IFileSyncFile>();
                    foreach (var s in SelectedFieldFiles)
                    {
                        if (s.Tag != null)
                        {
                            IFileSyncFile fieldFile = s.Tag as IFileSyncFile;

                            if (s.Selected)
                            {

                                string ext = Path.GetExtension(fieldFile.FileName).ToLower();
                                if (TDExtensionHelper.GetSupportedFileTypes().Contains(ext))
                                {
                                    zipFiles.Add(fieldFile);
                                }

                            }

                            if ((string.Compare(fieldFile.FileName, "Elevation.grd", true) == 0) && (overlayFile == null))
                            {
                                overlayFile = fieldFile;
                            }
                        }

                    }

                    // When no Elevation.grd is among the selections, the first one in name order
                    // directly inside the root "MobileApp" folder is used, compared without regard
                    // to case.
                    if (overlayFile == null)
                    {
                        List<IFileSyncFile> fswaFiles = GetFileSyncFilesForDirectory("MobileApp").OrderBy(x => x.FileName).ToList();


                        foreach (IFileSyncFile fieldFile in fswaFiles)
                        {

                            if ((string.Compare(fieldFile.FileName, "Elevation.grd", true) == 0) && (overlayFile == null))
                            {
                                overlayFile = fieldFile;
                                break;
                            }
                        }
                    }

                    // Nothing opens unless both an overlay and at least one supported file were
                    // found.
                    if ((overlayFile != null) && (zipFiles.Count > 0))
                    {
                        List<GenericMap_FileSyncFile> filesToDisplay = new List<GenericMap_FileSyncFile>();

                        foreach (IFileSyncFile zipFile in zipFiles)
                        {
                            filesToDisplay.Add(new GenericMap_FileSyncFile(zipFile));
                        }

                        GenericMap_FileSyncFile overlayFllesToDisplay = new GenericMap_FileSyncFile(overlayFile);
                        await navigationState.navigationCoordinator.DisplayFileSyncFiles(filesToDisplay, GenericMap_ViewerType.Type3D, overlayFllesToDisplay, utmZone);
                    }
                });
            }
        }


        public ICommand ViewFilesIn3DButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning == true)
                        return;

                    CommandHandlerIsRunning = true;

                    string gpuUrl = "";

                    List<GenericMap_File> filesToDisplay = new List<GenericMap_File>();

                    if (gpuUrl != "" && filesToDisplay.Count > 0)
                    {
                        await navigationState.navigationCoordinator.Display3dModelScreen(gpuUrl, filesToDisplay, utmZone);
                    }

                    CommandHandlerIsRunning = false;

                });
            }
        }



        public ICommand ViewInEarthViewerButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                });
            }
        }



        public ICommand FieldBoundaryRecorderButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    Farm farm = new Farm(localDataContext, _FarmDB);
                    Field field = new Field(localDataContext, _FieldDB);


                    // Fetches the field's sync topics synchronously and takes the first one of
                    // type "GK-Field"; when there is none, the command does nothing.
                    IFileSyncTopic fileSyncTopic = ffg.GetFileSyncTopicRepository().FileSyncTopics(farm, field).GetAwaiter().GetResult().Where(t => t.TopicType == "GK-Field").FirstOrDefault();

                    if (fileSyncTopic != null)
                    {
                        FilePathApp gkFolderPath = fileSyncTopic.FolderPath;

                        // The boundary shapefile path is the topic folder joined with
                        // "MobileApp\FieldBoundary.shp", and that path is handed to the recorder
                        // screen.
                        FilePathApp gkFilePath = ffg.IO.Path.Combine(gkFolderPath, new FilePathApp("MobileApp\\FieldBoundary.shp"));
                        navigationState.navigationCoordinator.DisplayXamarinFormsGoogleMapsFieldBoundaryRecorderScreen(gkFilePath);
                    }


                });
            }
        }


        public ICommand CheckBoxTapped
        {
            get
            {
                // Keeps SelectedFieldFiles in step with a row's checkbox, reading the Selected
                // value already on the row. A checked row not yet listed is added, a listed row
                // that is unchecked is removed, and other cases change nothing. Rows are matched
                // by FileName here, while RefreshData restores checks by FilePath.
                return new Command<object>((tagObject) =>
                {
                    FieldFileList_Data field = tagObject as FieldFileList_Data;

                    if (field != null)
                    {
                        var existingField = SelectedFieldFiles.Where(x => x.FileName == field.FileName).FirstOrDefault();
                        if (existingField != null)
                        {
                            if (field.Selected == false)
                            {
                                SelectedFieldFiles.Remove(existingField);
                            }
                        }
                        else
                        {
                            if (field.Selected == true)
                            {
                                SelectedFieldFiles.Add(field);
                            }

                        }
                    }


                });
            }
        }

        public ICommand ClearFileSelectionsCommand
        {
            get
            {
                return new Command(() =>
                {

                    // Empties the selection and rebuilds the rows, so every checkbox comes back
                    // unchecked.
                    SelectedFieldFiles.Clear();

                    RefreshData();
                });
            }
        }

    }
   
    /// <summary>
    /// A folder row whose Tag holds its relative path for DirectoryCellPressed.
    /// </summary>
    public class DirectoryList_Data
    {
        public String FileName { get; set; }
        public string Tag { get; set; }
    }
    /// <summary>
    /// A file row: Selected backs the checkbox, and Tag is the sync file used by the view and
    /// delete commands.
    /// </summary>
    public class FieldFileList_Data
    {
        public Boolean Selected { get; set; }
        public ImageSource Icon { get; set; }
        public string FileName { get; set; }
        public IFileSyncFile Tag { get; set; }

    }

}

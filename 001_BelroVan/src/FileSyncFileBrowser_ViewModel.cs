/*
 * Shows a simple on-device file browser whose root is worked out from the data context's
 * "{CompanyFilesDirectory}" folder constant. RefreshData does a one-time setup of the base,
 * parent, cache and temp folder paths and starts the browser at the base folder's parent, then
 * calls RefreshCells to add cells to the shared Cells list. At that parent level three fixed
 * entries are shown: the company folder, the FileSync cache folder and the temp folder. Below it,
 * a ".." cell is shown, followed by the current folder's subfolders and then its files. Pressing a
 * folder cell, the up cell or the back button only changes currentFolder, and pressing a file cell
 * passes its path to DisplayFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;

using Xamarin.Forms;
using Amazon;
using Xamarin.Essentials;
using TimeZoneConverter;
using RenraTec;
using System.Runtime.CompilerServices;
using RenraTec.Models.FileSync;
using RenraTec.Models;

namespace BelroVan
{
    public class FileSyncFileBrowser_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Created once in RefreshCells and reused on every later rebuild, so its handler is
        /// attached only once.
        /// </summary>
        CRCell_FileExplorerButton upButtonCell;
        FileSyncFileBrowser_Args args;

        public FileSyncFileBrowser_ViewModel(
            NavigationState navigationState,
            FileSyncFileBrowser_Args _args
            ) : base(navigationState)
        {
            // Must be assigned before RefreshData, because the first call reads args to resolve
            // the folders.
            args = _args;
            RefreshData();
        }

        public string ScreenTitle
        {
            get { return "File Sync Files"; }
        }
        public override void RefreshData()
        {
            // Folder resolution runs only on the first call; later calls only rebuild cells. The
            // flag is set even when args is null or the constant is missing, so in those cases the
            // folder fields stay empty strings.
            if (AlreadySetup == false)
            {
                if (args != null)
                {
                    screenDataContext = args.dataContext;
                    // Blocks on the asynchronous repository call and takes the first constant
                    // whose name matches exactly; FolderConstant is null when none match.
                    IFileSyncFolderConstant FolderConstant = screenDataContext.GetFileSyncFolderConstantRepository().FileSyncFolderConstants().GetAwaiter().GetResult().FirstOrDefault(t => t.FolderConstantName == "{CompanyFilesDirectory}");

                    if (FolderConstant != null)
                    {
                        baseFolder = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath((FolderConstant.FolderConstantValue).ToString()));
                        // The parent of the base folder is the browser's root level; for example,
                        // with a base folder of /data/Company, the root is /data.
                        baseFolderParent = Directory.GetParent(baseFolder).FullName;

                        baseCacheFolder = System.IO.Path.Combine(Global.dataDirectory, "FileSyncCache");

                        tmpFolder = Global.TempDirectory; 
                        // Starting at the root makes the first render show the three fixed entries
                        // instead of a directory listing.
                        currentFolder = baseFolderParent;
                    }                    
                }
                else
                    screenDataContext = null;


                AlreadySetup = true;
            }
            RefreshCells();
        }

        /// <summary>
        /// All of these start empty; if setup finds no constant, baseFolderParent and currentFolder
        /// are both "" and compare equal, so RefreshCells takes the root branch.
        /// </summary>
        string baseFolder = "";
        string baseCacheFolder = "";
        string baseFolderParent = "";
        string currentFolder = "";
        string tmpFolder = "";

        private void RefreshCells()
        {
            if (upButtonCell == null)
            {
                upButtonCell = new CRCell_FileExplorerButton();
                upButtonCell.label1 = "..";
                upButtonCell.onCellPressed += upButtonCell_onButtonPressed;
                upButtonCell.imageType = CRFileExplorerImageTypes.Folder;
            }

            

            // The ".." entry is added only when the browser is below the root level.
            if (baseFolderParent != currentFolder)
            {
                Cells.Add(upButtonCell);
            }

            if (baseFolderParent != currentFolder)
            {
                string currentFullPath = currentFolder;

                DirectoryInfo directoryInfo = new DirectoryInfo(currentFullPath);


                // Subfolders are added before files, and each cell's Tag holds its DirectoryInfo
                // or FileInfo for the press handler.
                foreach (var folder in directoryInfo.EnumerateDirectories())
                {
                    var cell1 = new CRCell_FileExplorerButton();
                    cell1.label1 = folder.Name;
                    cell1.onCellPressed += Cell1_onButtonPressed1;
                    cell1.imageType = CRFileExplorerImageTypes.Folder;
                    cell1.Tag = folder;
                    Cells.Add(cell1);
                }

                foreach (var file in directoryInfo.EnumerateFiles())
                {
                    var cell1 = new CRCell_FileExplorerButton();
                    cell1.label1 = file.Name;
                    cell1.onCellPressed += Cell1_onButtonPressed1;
                    cell1.Tag = file;
                    // File names may be long, so they wrap, and the icon is chosen from the file
                    // extension.
                    cell1.WrapLabel = true;
                    var ext = (file.Extension);
                    cell1.SetImageType(ext);
                    Cells.Add(cell1);
                }
            }
            else
            {
                // At the root level the three entries are labelled with the last segment of each
                // path and tagged with DirectoryInfo, so pressing one opens that folder.
                string currentFullPath = baseFolder;


                // Top folder
                DirectoryInfo directoryInfo = new DirectoryInfo(currentFullPath);
                var cell1 = new CRCell_FileExplorerButton();
                cell1.label1 = directoryInfo.Name;
                cell1.Tag = directoryInfo;
                cell1.onCellPressed += Cell1_onButtonPressed1;
                cell1.imageType = CRFileExplorerImageTypes.Folder;
                Cells.Add(cell1);

                // FileSync Cache

                DirectoryInfo directoryInfo2 = new DirectoryInfo(baseCacheFolder);
                var cell2 = new CRCell_FileExplorerButton();
                cell2.label1 = directoryInfo2.Name;
                cell2.Tag = directoryInfo2;
                cell2.onCellPressed += Cell1_onButtonPressed1;
                cell2.imageType = CRFileExplorerImageTypes.Folder;
                Cells.Add(cell2);

                DirectoryInfo directoryInfo3 = new DirectoryInfo(tmpFolder);
                var cell3 = new CRCell_FileExplorerButton();
                cell3.label1 = directoryInfo3.Name;
                cell3.Tag = directoryInfo3;
                cell3.onCellPressed += Cell1_onButtonPressed1;
                cell3.imageType = CRFileExplorerImageTypes.Folder;
                Cells.Add(cell3);
            }
        }

        /// <summary>
        /// Tag is the object stored on the pressed cell: a FileInfo is handed to DisplayFile by
        /// full path, a DirectoryInfo becomes the current folder, and any other value is ignored.
        /// Any exception thrown here is caught and discarded.
        /// </summary>
        private void Cell1_onButtonPressed1(object Tag)
        {
            try
            {
                if (Tag is FileInfo)
                {
                    var fullPath = (Tag as FileInfo).FullName;
                    DisplayFile(fullPath);
                }
                else if (Tag is DirectoryInfo)
                {
                    // Only the state changes here; the visible cells change the next time
                    // RefreshCells runs.
                    currentFolder = (Tag as DirectoryInfo).FullName;
                }
            }
            catch (Exception)
            {

            }
        }

        void DisplayFile(string filePath)
        {
            FileInfo finfo = new FileInfo(filePath);
            // Lower-casing lets ".KML" and ".kml" reach the same case.
            var extension = finfo.Extension.ToLower();
            switch (extension)
            {
                case ".txt":
                    break;
                // Each map format (.kml, .kmz, .shp) wraps the path in a one-element
                // GenericMap_File list; .txt and image extensions take no action here.
                case ".kml":
                    {
                        List<GenericMap_File> fileList = new List<GenericMap_File>();
                        fileList.Add(new GenericMap_File(filePath));
                    }
                    break;
                case ".kmz":
                    {
                        List<GenericMap_File> fileList = new List<GenericMap_File>();
                        fileList.Add(new GenericMap_File(filePath));
                    }
                    break;
                case ".shp":
                    {
                        List<GenericMap_File> fileList = new List<GenericMap_File>();
                        fileList.Add(new GenericMap_File(filePath));
                    }
                    break;

                case ".bmp":
                case ".png":
                case ".jpg":
                    break;
            }
        }

        /// <summary>
        /// Moves one level up toward the root; nothing changes when the browser is already at the
        /// root level.
        /// </summary>
        private void upButtonCell_onButtonPressed(object Tag)
        {
            if (baseFolderParent != currentFolder)
            {
                currentFolder = Directory.GetParent(currentFolder).FullName;
            }
        }

        /// <summary>
        /// Uses the same one-level-up rule as the ".." cell.
        /// </summary>
        public void BackButtonPressed()
        {
            if (baseFolderParent != currentFolder)
            {
                currentFolder = Directory.GetParent(currentFolder).FullName;
            }
        }
    }

    /// <summary>
    /// Carries the data context that RefreshData reads the folder constant from.
    /// </summary>
    public class FileSyncFileBrowser_Args
    {
        public ICRDataContext dataContext { get; set; }
    }
}

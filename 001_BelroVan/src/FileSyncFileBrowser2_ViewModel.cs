/*
 * Lists the folders and files under the company files directory on the device as explorer cells.
 * On its first refresh it resolves the base folder from the "{CompanyFilesDirectory}" folder
 * constant. RefreshCells then adds an up cell when the view is below the base folder, followed by
 * one cell per subfolder and one per file. Pressing a folder cell, the up cell or back changes
 * only currentFolder; the listing itself is built by RefreshCells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RenraTec;
using RenraTec.Models;
using RenraTec.Helper;
using TimeZoneConverter;
using ImageCircle.Forms.Plugin.Abstractions;
using NLog;
using RenraTec.Models.FileSync;

namespace BelroVan
{
    public class FileSyncFileBrowser2_ViewModel : ViewModel_Base
    {
        private CRCell_FileExplorerButton upButtonCell;
        private FileSyncFileBrowser2_Args args;
        /// <summary>
        /// Both folders stay empty when args are null or no matching constant is found. baseFolder
        /// is the level at which up and back stop.
        /// </summary>
        private string baseFolder = "";
        private string currentFolder = "";
        public string ScreenTitle
        {
            get { return "File Sync Files"; }
        }
        public FileSyncFileBrowser2_ViewModel(NavigationState navigationState, FileSyncFileBrowser2_Args _args) : base(navigationState)
        {
            args = _args;
            // Builds the listing right away, so the screen has cells before any later refresh.
            RefreshData();
        }

        public override void RefreshData()
        {
            // Resolves the base folder only once; later refreshes keep currentFolder instead of
            // resetting it to the base.
            if (!AlreadySetup)
            {
                if (args != null)
                {
                    screenDataContext = args.dataContext;
                    // Waits synchronously on the async repository call and takes the first
                    // constant named "{CompanyFilesDirectory}". If none matches, both folders stay
                    // as they were.
                    IFileSyncFolderConstant fileSyncFolderConstant = (screenDataContext.GetFileSyncFolderConstantRepository().FileSyncFolderConstants().GetAwaiter().GetResult()).FirstOrDefault(t => t.FolderConstantName == "{CompanyFilesDirectory}");
                    if (fileSyncFolderConstant != null)
                    {
                        // Converts the stored constant value to this device's path form and roots
                        // it under Global.dataDirectory.
                        baseFolder = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(fileSyncFolderConstant.FolderConstantValue.ToString()));
                        currentFolder = baseFolder;
                    }
                }
                else
                {
                    screenDataContext = null;
                }
                AlreadySetup = true;
            }
            RefreshCells();
        }

        private void RefreshCells()
        {
            // Creates the up cell and attaches its handler once, then reuses it on later refreshes
            // so the handler is not attached twice.
            if (upButtonCell == null)
            {
                upButtonCell = new CRCell_FileExplorerButton() { label1 = "..", imageType = CRFileExplorerImageTypes.Folder };
                upButtonCell.onCellPressed += upButtonCell_onButtonPressed;
            }
            // Added only below the base folder, because up from the base does nothing.
            if (baseFolder != currentFolder)
                Cells.Add(upButtonCell);

            DirectoryInfo currentDirectory = new DirectoryInfo(currentFolder);
            foreach (DirectoryInfo directoryInfo in currentDirectory.EnumerateDirectories())
            {
                // Each cell's Tag holds its DirectoryInfo or FileInfo, so the shared press handler
                // can tell folders from files.
                CRCell_FileExplorerButton cell1 = new CRCell_FileExplorerButton() { label1 = directoryInfo.Name, imageType = CRFileExplorerImageTypes.Folder, Tag = (object)directoryInfo };
                cell1.onCellPressed += Cell1_onButtonPressed1;
                Cells.Add(cell1);
            }
            foreach (FileInfo fileInfo in currentDirectory.EnumerateFiles())
            {
                CRCell_FileExplorerButton cell1 = new CRCell_FileExplorerButton() { label1 = fileInfo.Name, Tag = (object)fileInfo, WrapLabel = true};
                cell1.onCellPressed += Cell1_onButtonPressed1;
                string extension = fileInfo.Extension;
                // Chooses the cell's icon from the file extension.
                cell1.SetImageType(extension);
                Cells.Add(cell1);
            }
        }
        private void Cell1_onButtonPressed1(object Tag)
        {
            try
            {
            // Files go to DisplayFile, and folders become the current folder. Any exception is
            // swallowed, so a failed press leaves currentFolder unchanged.
            if (Tag is FileInfo)
            {
                string fullPath = (Tag as FileInfo).FullName;
                DisplayFile(fullPath);
            }
            else if (Tag is DirectoryInfo)
            {
                currentFolder = (Tag as DirectoryInfo).FullName;    
            }
            }
            catch (Exception) { }
        }

        private void DisplayFile(string filePath)
        {
            FileInfo theFileInfo = new FileInfo(filePath);
            // Compares the extension in lower case, so ".KMZ" and ".kmz" take the same branch. For
            // .kmz and .shp, a one-item GenericMap_File list is built from the path before
            // returning.
            string s = theFileInfo.Extension.ToLower();
            if (s != ".txt")
            {
                if (s == ".kmz")
                {
                    var list1 = new List<GenericMap_File>();
                    list1.Add(new GenericMap_File(filePath));
                    return;
                }
                if (s == ".shp")
                {
                    var list2 = new List<GenericMap_File>();
                    list2.Add(new GenericMap_File(filePath));
                    return;
                }
                if ((s != ".bmp") && (s != ".png") && (s == ".jpg"))
                {
                }
            }
        }
        private void upButtonCell_onButtonPressed(object Tag)
        {
            // Moves to the parent folder unless the view is already at the base. BackButtonPressed
            // applies the same rule, so back and the up cell move the same way.
            if (baseFolder != currentFolder)
            {
                currentFolder = Directory.GetParent(currentFolder).FullName;
            }
        }

        public void BackButtonPressed()
        {
            if (baseFolder != currentFolder)
            {
                currentFolder = Directory.GetParent(currentFolder).FullName;
            }
        }
    }
}

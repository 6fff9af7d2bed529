/*
 * Shows sync files that are not yet on the device, downloads them, and reports the outcome through
 * FileDownloadCompletionResult. RefreshData copies the file lists from the args, sums their sizes,
 * and adds name and size cells for each main file and for the elevation grid. Depending on that
 * total, it either starts the download at once or shows a download button. Both paths end in
 * Downloadnowbutton_onButtonPressed, which fetches every file not marked downloaded, reloads each
 * one to confirm it, and completes the shared TaskCompletionSource with true or false. A caller
 * awaits that task to learn whether the files are now present.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec;
using RenraTec.Models;
using Xamarin.Forms;
using System.Windows.Input;
using RenraTec.Helper;
using Xamarin.Essentials;
using RenraTec.Models.FileSync;
using NLog;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class FileNotDownloaded_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;
        List<GenericMap_FileSyncFile> fileSyncFiles;
        GenericMap_FileSyncFile elevationGridFile;
        List<GenericMap_FileSyncFile> otherFileSyncFiles = new List<GenericMap_FileSyncFile>();
        /// <summary>
        /// Completed by the download method; a TaskCompletionSource can take a result only once.
        /// FileDownloadCompletionResult exposes its task so a caller can await the outcome.
        /// </summary>
        TaskCompletionSource<bool> _CompletionSource = new TaskCompletionSource<bool>();
        GenericMap_ViewerType mapViewerType;
        Farm farm;
        int utmZone;
        CRDataContext dataContext;
        FileNotDownloaded_Args args;
        public string ScreenTitle
        {
            get { return "Missing File(s)"; }
        }
        private string headerText;
        public string HeaderText
        {
            get => headerText;
            set
            {
                headerText = value;
                OnPropertyChanged("HeaderText"); ;
            }
        }
        private bool showDownloadNowButton;
        public bool ShowDownloadNowButton
        {
            get => showDownloadNowButton;
            set
            {
                showDownloadNowButton = value;
                OnPropertyChanged("ShowDownloadNowButton"); ;
            }
        }

        public Task<bool> FileDownloadCompletionResult { get { return _CompletionSource.Task; } }

        public FileNotDownloaded_ViewModel(NavigationState navigationState, FileNotDownloaded_Args _args) : base(navigationState)
        {
            // Stays hidden until RefreshData decides whether the download needs the user to press
            // a button.
            ShowDownloadNowButton = false;
            dataContext = navigationState.DataContext;
            args = _args;
            _FarmDB = navigationState.theFarm;
            // Builds a Farm from the data context and the navigation state's farm record so its
            // UTM zone can be read.
            farm = new Farm(dataContext, _FarmDB);
            utmZone = IFarm_Manager.UtmZoneInt(farm);
        }
        public override void RefreshData()
        {
            if (args != null)
            {
                fileSyncFiles = args.fileSyncFiles;
                otherFileSyncFiles = args.otherFileSyncFiles;
                mapViewerType = args.mapViewerType;
                elevationGridFile = args.elevationGridFile;
            }
            else
            {
                // Without args every list is empty, so the total below is zero and an empty
                // download is started automatically.
                fileSyncFiles = new List<GenericMap_FileSyncFile>();
                otherFileSyncFiles = new List<GenericMap_FileSyncFile>();
                mapViewerType = GenericMap_ViewerType.Type2D;
                elevationGridFile = null;
            }
            // Sums the sizes of the main files, the other files and the elevation grid, whether or
            // not they are already downloaded. Downloaded is checked only later, in the download
            // method.
            long totalBytes = 0;
            foreach (GenericMap_FileSyncFile file in fileSyncFiles)
                totalBytes += file.FileSyncFile.FileSize;
            foreach (GenericMap_FileSyncFile file in otherFileSyncFiles)
                totalBytes += file.FileSyncFile.FileSize;
            if (elevationGridFile != null)
                totalBytes += elevationGridFile.FileSyncFile.FileSize;

            // At or below 5,000,000 bytes the download starts without asking. For example, files
            // of 2,000,000 and 3,500,000 bytes total 5,500,000, so the download button is shown
            // instead.
            bool willAutomaticallyDownload = (totalBytes <= 5000000);

            HeaderText = willAutomaticallyDownload ? "Downloading..." : "File has not been downloaded";

            // Only the main files and the elevation grid get cells; otherFileSyncFiles are counted
            // and downloaded but not listed. Each file adds two cells, its name and then its
            // formatted size. A null FileSyncFile gives empty text.
            foreach (GenericMap_FileSyncFile genericFile in fileSyncFiles)
            {
                //A1 - name
                string name = genericFile.FileSyncFile != null ? genericFile.FileSyncFile.FileName : "";
                CRCell_MultiLineTextView cell = new CRCell_MultiLineTextView();
                cell.Text = string.Format("{0}", name);
                _cells.Add(cell);
                
                //A2 - size
                CRCell_MultiLineTextView cell2 = new CRCell_MultiLineTextView();
                cell2.Text = genericFile.FileSyncFile != null ? BytesHelper.BytesToFileSizeString(genericFile.FileSyncFile.FileSize) : "";
                _cells.Add(cell2);
                
            }

            //C2 - grid
            if (elevationGridFile != null)
            {
                //C1 - name
                string name = elevationGridFile.FileSyncFile != null ? elevationGridFile.FileSyncFile.FileName : "";

                CRCell_MultiLineTextView cell = new CRCell_MultiLineTextView();
                cell.Text = string.Format("{0}", name);
                _cells.Add(cell);
                
                CRCell_MultiLineTextView cell2 = new CRCell_MultiLineTextView();
                cell2.Text = elevationGridFile.FileSyncFile != null ? BytesHelper.BytesToFileSizeString(elevationGridFile.FileSyncFile.FileSize) : "";
                _cells.Add(cell2);
               
            }
            if (!willAutomaticallyDownload)
            {
                //Shows the download now button
                ShowDownloadNowButton = true;
            }
            else
            {
                ShowDownloadNowButton = false;
                // Queued on the main thread and not awaited, so RefreshData returns before the
                // download finishes. The outcome arrives through the completion source.
                MainThread.BeginInvokeOnMainThread(async () => 
                { 
                    await Downloadnowbutton_onButtonPressed();
                });
            }

        }

        /// <summary>
        /// Creates a new Command on each read. It runs the same download as the automatic path and
        /// logs any exception that escapes it.
        /// </summary>
        public ICommand DownloadNowCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        await Downloadnowbutton_onButtonPressed();
                    }
                    catch (Exception E)
                    {
                        Global.Logger?.LogError("_FileDownload" + E.Message);
                    }
                });
            }
        }
        private async Task Downloadnowbutton_onButtonPressed()
        {
            try
            {
                System.Console.WriteLine("DownloadNow Pressed");
                // Prepares the navigation state's file sync client, which the download call below
                // reads from navigationState.FileSyncClient.
                await navigationState.GetFileSyncClient(false);
                List<IFileSyncFile> fileSyncFilesToDownload = new List<IFileSyncFile>();
                // Collects files from all three sources whose Downloaded flag is false, so files
                // already present are not requested again.
                foreach (GenericMap_FileSyncFile genericFile in fileSyncFiles)
                {
                    IFileSyncFile fileSyncFile = genericFile.FileSyncFile;
                    if (!fileSyncFile.Downloaded)
                        fileSyncFilesToDownload.Add(fileSyncFile);
                }
                foreach (GenericMap_FileSyncFile genericFile in otherFileSyncFiles)
                {
                    IFileSyncFile fileSyncFile = genericFile.FileSyncFile;
                    if (!fileSyncFile.Downloaded)
                        fileSyncFilesToDownload.Add(fileSyncFile);
                }
                if (elevationGridFile != null)
                {
                    IFileSyncFile fileSyncFile = elevationGridFile.FileSyncFile;
                    if (!fileSyncFile.Downloaded)
                        fileSyncFilesToDownload.Add(fileSyncFile);
                }
                // These checks only log, and execution continues either way. A null client then
                // throws inside the try below, and that path sets the result to false.
                if (navigationState == null)
                {
                    Global.Logger?.LogError("_NavigationState=Null");
                }
                else if (navigationState.FileSyncClient == null)
                {
                    Global.Logger?.LogError("_NavigationState.FileSyncClient=Null");
                }
                try
                {
                    await navigationState.FileSyncClient.DownloadFileSyncFiles(fileSyncFilesToDownload);
                    bool allFilesExist = true;
                    // Reloads each requested file to read its Downloaded flag after the download.
                    // The first file still missing makes the result false and ends the check. With
                    // nothing to download, the result is true.
                    foreach (IFileSyncFile fileSyncFile in fileSyncFilesToDownload)
                    {
                        await fileSyncFile.Reload();
                        if (!fileSyncFile.Downloaded)
                        {
                            allFilesExist = false;
                            break;
                        }
                    }
                    _CompletionSource.SetResult(allFilesExist);
                }
                catch (Exception E)
                {
                    // Any failure during download or verification completes the task with false,
                    // so an awaiting caller is not left waiting.
                    Global.Logger?.LogError("ERR66789 - " + E.Message);
                    _CompletionSource.SetResult(false);
                }
            }
            catch (Exception E)
            {
                // Catches failures before the download starts, such as getting the client or
                // reading a null FileSyncFile while collecting, and also reports false.
                Global.Logger?.LogError("ERR66785 - " + E.Message);
                _CompletionSource.SetResult(false);
            }
        }
    }
}

/*
 * Shows the referenced files that are not yet on the device, and downloads them. RefreshData
 * builds one two-line cell for each distinct, named file reference the device lacks, and sums
 * their sizes. Above 5 MiB it shows a download button; otherwise it starts downloading at once.
 * DownloadAllFiles runs the sync server download on a background task and navigates back when that
 * task ends, whether it succeeded or threw. Status callbacks for each request are marshalled to
 * the main thread, where they update the text of the matching cell.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.IO;
using System.Windows.Input;
using Plugin.Media;
using Plugin.Media.Abstractions;
using RenraTec.Helper;
using Xamarin.Essentials;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class FileDownload_Args
    {
        public List<FileDownload_FileReferenceDB> fileDownload_FileReferenceDBList { get; set; }
        public FileDownload_Args_DoneAction DoneAction;
    }

    public class DownloadProgress
    {
        public string progressString { get; set; }
    }

    /// <summary>
    /// Pairs a file reference with an optional display name; an empty name makes RefreshData fall
    /// back to the file's own name.
    /// </summary>
    public class FileDownload_FileReferenceDB
    {
        public FileReferenceDB fileReferenceDB;
        public string displayFileName = "";

        public FileDownload_FileReferenceDB() { }
        public FileDownload_FileReferenceDB(FileReferenceDB fileReferenceDB)
        {
            this.fileReferenceDB = fileReferenceDB;
        }

        public FileDownload_FileReferenceDB(FileReferenceDB fileReferenceDB, String displayFileName)
        {
            this.fileReferenceDB = fileReferenceDB;
            this.displayFileName = displayFileName;
        }
    }

    public class FileDownload_ViewModel : ViewModel_Base
    {
		private FarmDB _FarmDB;

        private List<FileDownload_FileReferenceDB> _FileReferenceDBList;

		private FileDownload_Args_DoneAction DoneAction;

        /// <summary>
        /// Rebuilt on each refresh and then appended to _cells. Its cells' Tag values are how the
        /// status handler finds the row for a request.
        /// </summary>
        List<CRCell_LabelAndValueTwoLine> _FilesToDownloadCells;

		FileDownload_Args args = null;

		public string ScreenTitle
		{
			get
			{
				return "Missing File(s)";
			}
		}

		private string sectionHeader1;
		public string SectionHeader1
		{
			get { return sectionHeader1; }
			set { sectionHeader1 = value; OnPropertyChanged("SectionHeader1"); }
		}

		private bool showDownloadNowButton;
        public bool ShowDownloadNowButton
		{
			get { return showDownloadNowButton; }
			set { showDownloadNowButton = value; OnPropertyChanged("ShowDownloadNowButton"); }
        }

		private string downloadNowButtonText;
        public string DownloadNowButtonText
        {
			get { return downloadNowButtonText; }
			set { downloadNowButtonText = value; OnPropertyChanged("DownloadNowButtonText"); }
        }

        public FileDownload_ViewModel(NavigationState navigationState, FileDownload_Args _args) : base(navigationState)
        {
            _FilesToDownloadCells = new List<CRCell_LabelAndValueTwoLine>();

            args = _args;
            
            ShowDownloadNowButton = false;

            _FarmDB = navigationState.theFarm;

			RefreshData();
        }

		public override void RefreshData()
		{
			bool alternateFlag = false;

            if (args != null)
			{
				_FileReferenceDBList = args.fileDownload_FileReferenceDBList;
				DoneAction = args.DoneAction;
			}
			else
			{
				_FileReferenceDBList = null;
			}

			// Count includes repeated and already-downloaded entries, so the plural header can
			// appear even when only one file is listed.
			if (_FileReferenceDBList != null && _FileReferenceDBList.Count > 1)
			{
				SectionHeader1 = "Files have not been downloaded";
			}
			else
			{
				SectionHeader1 = "File has not been downloaded";
			}

            _FilesToDownloadCells.Clear();

            long totalBytesToDownload = 0;
            List<string> fileReferenceIDsAdded = new List<string>();
            // Requires a non-null list; with null args the loop throws NullReferenceException.
            foreach (FileDownload_FileReferenceDB fileRefDB in _FileReferenceDBList)
            {
				FileReferenceDB fileReference = fileRefDB.fileReferenceDB;
                // References are deduplicated by fileReferenceID, so a file listed twice adds one
                // cell and counts its size once.
                if (fileReferenceIDsAdded.Contains(fileReference.fileReferenceID)){
                    continue;
                }
                fileReferenceIDsAdded.Add(fileReference.fileReferenceID);
                // check if the file hasn't been downloaded yet
                if (!fileReference.haveFile && !string.IsNullOrEmpty(fileReference.fileName))
                {
                    // this file needs to be downloaded
                    totalBytesToDownload += fileReference.fileSize;

					// An empty display name falls back to the reference's fileName.
					string displayFileName = fileRefDB.displayFileName;
					if(displayFileName == ""){
						displayFileName = fileReference != null ? string.Format("{0}",fileReference.fileName) : "";
                    }

					CRCell_LabelAndValueTwoLine cell = new CRCell_LabelAndValueTwoLine();

					cell.label = displayFileName;

					cell.value = fileReference != null ? RenraTec.Helper.BytesHelper.BytesToFileSizeString(fileReference.fileSize) : "";

					cell.WrapValue = true;

					// The FileReferenceDB in the tag is what
					// DownloadFileReferenceRequest_OnRequestStatusChanged matches against each
					// request's fileReferenceID.
					cell.Tag = fileReference;

                    _FilesToDownloadCells.Add(cell);
                    alternateFlag = !alternateFlag;
                }
            }

            // 5 * 1024 * 1024 = 5,242,880 bytes. The test is strict, so exactly 5 MiB starts at
            // once, while two 3 MiB files (6,291,456 bytes) need the button.
            long maxAllowedBeforeRequiringUserInput = 5 * 1024 * 1024;

            foreach(var cell in _FilesToDownloadCells)
            {
                _cells.Add(cell);
            }
            if(totalBytesToDownload > maxAllowedBeforeRequiringUserInput){
                // need user input
				ShowDownloadNowButton = true;

				// Button text follows the raw list Count, including repeated or already-held
				// entries.
				if (_FileReferenceDBList.Count == 1)
                {
					DownloadNowButtonText = "Download Now";
                }
				else if (_FileReferenceDBList.Count > 1)
				{
					DownloadNowButtonText = "Download All Now";
				}
            }
            else{
				// Runs from the constructor, so a small download starts as soon as the view model
				// is created.
				ShowDownloadNowButton = false;
                // can start download now
                DownloadAllFiles();
            }
        }

        public ICommand Downloadnowbutton_onButtonPressed
		{
            get
            {
                return new Command(() =>
                {
                    System.Console.WriteLine("DownloadNow Pressed");
                    DownloadAllFiles();
                });
            }
        }

        void DownloadAllFiles()
        {
            IProgress<string> progress = new Progress<string>(updateValue =>
            {
            });
            // TaskScheduler.FromCurrentSynchronizationContext is evaluated when DownloadAllFiles
            // is called. It throws InvalidOperationException on a thread without a synchronization
            // context, so this must be called from the UI thread.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    SyncServer syncItems = new SyncServer(Global.navigationState.CropRecordsServer);
                    List<DownloadFileReferenceRequest> FileReferenceRequestsToDownload = new List<DownloadFileReferenceRequest>();
                    // Unlike RefreshData, this pass neither skips repeated fileReferenceIDs nor
                    // unnamed references; every entry whose haveFile is false becomes a request.
                    foreach (FileDownload_FileReferenceDB fileRefDB in _FileReferenceDBList)
                    {
						if (!fileRefDB.fileReferenceDB.haveFile)
						{
							DownloadFileReferenceRequest fr = new DownloadFileReferenceRequest();
							fr.fileReferenceDB = fileRefDB.fileReferenceDB;
							fr.onRequestStatusChanged += DownloadFileReferenceRequest_OnRequestStatusChanged;
							FileReferenceRequestsToDownload.Add(fr);
						}
                    }
                    // The continuation below runs once this call returns or throws.
                    syncItems.downloadFilesForFileReferences(FileReferenceRequestsToDownload);
                }
                catch (Exception e)
                {
                    // Failures are only logged, at information level, and only when Global.Logger
                    // is set; the screen still navigates back.
                    Global.Logger?.LogInformation(e.ToString());
                }

				// DownloadAllFiles done
            }).ContinueWith(t => {
				navigationState.navigationCoordinator.Back();

			}, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// The handler may be called off the main thread, so all cell updates are posted to the
        /// main thread.
        /// </summary>
        private void DownloadFileReferenceRequest_OnRequestStatusChanged(DownloadFileReferenceRequest request)
        {

            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                bool existAnyFilesStillDownloading = false;
                foreach (CRCell cell in _cells)
                {
                    if (cell.Tag is FileReferenceDB)
                    {
                        FileReferenceDB fileReference = (FileReferenceDB)cell.Tag;
                        // Status is checked in the order Success, Failure, Downloading. Any other
                        // state still counts as in progress.
                        if (fileReference.fileReferenceID == request.fileReferenceDB.fileReferenceID)
                        {
							CRCell_LabelAndValueTwoLine labelCell = cell as CRCell_LabelAndValueTwoLine;

							if (request.Success)
                            {
                                // File is downloaded
                                labelCell.value = "Downloaded";
                                // Raising "_cells" tells the bound list to redraw the changed cell
                                // text.
                                OnPropertyChanged("_cells");
                            }
                            else if (request.Failure)
                            {
                                // File failed to download
                                labelCell.value = "Failed to Download";
                                OnPropertyChanged("_cells");
                                // A failure also counts as still downloading, so a failed file
                                // keeps the set from being seen as complete.
                                existAnyFilesStillDownloading = true; // server down can't continue
                            }
							else if (request.Downloading)
							{
								// File is downloading
								labelCell.value = "Downloading " + BytesHelper.BytesToFileSizeString(fileReference.fileSize);
								OnPropertyChanged("_cells");
                                existAnyFilesStillDownloading = true;
                            }
                            else
                            {
                                existAnyFilesStillDownloading = true;
                            }
                        }
                        else
                        {
                            // Another file is not yet downloaded
                            if (!fileReference.haveFile)
                            {
                                // Cells for other files whose haveFile is still false also keep
                                // the set incomplete.
                                existAnyFilesStillDownloading = true;
                            }
                        }
                    }
                }
                if (!existAnyFilesStillDownloading)
                {
                    // All files are downloaded
                }
			});
        }
    }
}

/*
 * Lets the user clear downloaded user files and temporary images from the device, and ties the
 * remove-files switch to the stored automatic-download flag. Setting RemoveFiles writes the new
 * value straight to the device user record through ClientDeviceUserDB_Manager whenever it differs
 * from what is stored. CleanNowCommand asks for confirmation only when at least one of the two
 * switches is on. On confirmation, RemoveFilesOfSelectedTypes does the deleting on a background
 * task. That task reads both switches when it runs, so changing them after confirming changes what
 * is removed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using RenraTec.Models;
using System.IO;

namespace BelroVan
{
	public class UserSettingsFileStorage_ViewModel : ViewModel_Base
	{
		public bool RemoveTempFiles
		{
			get
			{
				return removeTempFiles;
			}
			set
			{
				removeTempFiles = value;
				OnPropertyChanged("RemoveTempFiles");
			}
		}
		bool removeTempFiles;

		public bool RemoveFiles
		{
			get
			{
				return removeFiles;
			}
			set
			{
				removeFiles = value;
				OnPropertyChanged("RemoveFiles");
                // Runs after the change notification, so every assignment to RemoveFiles,
                // including one made by a binding, may rewrite the stored automatic-download flag.
                RemoveFilesCheckBox_onSwitchChanged();
			}
		}
		bool removeFiles;

		public string ScreenTitle { get { return "File Clean Up Options"; } }

		public UserSettingsFileStorage_ViewModel( NavigationState navigationState) : base(navigationState) 
		{
		}

		public ICommand CancelCommand
		{
			get {
				return new Command
						(() =>
							{
								this.navigationState.navigationCoordinator.Back();
							}
						);
				}
		}

		public override void RefreshData()
		{
          
		}

		public ICommand CleanNowCommand
		{
            get
            {
                return new Command
                        (() =>
                            {
                                // With neither switch on, only a warning is shown and nothing is
                                // deleted.
                                if( this.RemoveFiles || this.RemoveTempFiles)
                                {
                                    navigationState.navigationCoordinator.DisplayMessage( "Confirm?", "Are you sure you want to remove files of the selected file type(s) from this device?  You will still be able to download non-temporary files on demand.", "OK", "CANCEL",
                                        delegate()
                                        {
                                            // Runs only from the first callback, the one given
                                            // with the "OK" label; the "CANCEL" side passes null,
                                            // so choosing it does nothing.
                                            RemoveFilesOfSelectedTypes();
                                        },
                                        null
                                      );
                                }
                                else
                                {
                                    navigationState.navigationCoordinator.DisplayMessage( "Warning", "Please select which file types to remove.", "Ok", "",
                                        null,
                                        null
                                      );
                                }
                            }
                        );
            }
		}

        void RemoveFilesOfSelectedTypes()
        {
            // Both removal passes run one after the other on a background task. The continuation
            // is scheduled on the synchronization context captured when this method is called.
            Task.Factory.StartNew( () =>
            {
                if( this.RemoveFiles)
                {
                    try
                    {
                        // The user file folder comes from the device user record on
                        // Global.navigationState, not from this view model's own navigationState
                        // field.
                        String relUserFilePath = Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder;

                        CRDirectoryIO directoryIO = new CRDirectoryIO();
                        CRDirectoryInfo userFilesDir = new CRDirectoryInfo( new FilePathApp(  relUserFilePath));
                        if( userFilesDir.Exists)
                        {
                            Console.WriteLine( userFilesDir.FullName);

                            foreach( FilePathApp filepath in directoryIO.GetFiles( new FilePathApp(  relUserFilePath)))
                            {
                                // get file key (filename-extension)
                                int fileStartIndex = 6;
                                // With filepath.Length 20 and the first "." at index 14, length is
                                // 20 - 6 - (20 - 14) = 8, so the key is the 8 characters starting
                                // at index 6, ending just before that dot.
                                int length = filepath.Length - fileStartIndex - (filepath.Length - filepath.ToString().IndexOf("."));

                                String fileKey = filepath.ToString().Substring(fileStartIndex, length);

                                // A null reference means no record was found for the key; such a
                                // file is deleted only if its path contains ".mp4".
                                FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(fileKey);
                                CRFileIO fileIO = new CRFileIO();
                                // A tracked file is deleted and reported through LocalFileRemoved
                                // unless it is flagged newlyCreated. A newly created file falls
                                // through to the ".mp4" check and is kept otherwise.
                                if(( fileIO.Exists( filepath)) && ( fileReferenceDB != null) && (!fileReferenceDB.newlyCreated))
                                {
                                    fileIO.Delete( filepath);

                                    FileReferenceDB_Manager.LocalFileRemoved( fileReferenceDB);
                                }
                                else
                                if( filepath.ToString().Contains( ".mp4"))
                                {
                                    // Any path containing ".mp4" is deleted whether it is tracked,
                                    // untracked or newly created; the reference record is updated
                                    // only when one exists.
                                    fileIO.Delete( filepath);

                                    if( fileReferenceDB != null)
                                    {
                                        FileReferenceDB_Manager.LocalFileRemoved( fileReferenceDB);
                                    }
                                }
                            }
                        }

                        // Reached even when the folder does not exist, and it turns automatic file
                        // download off. An exception above skips it, because the catch only writes
                        // the message to the console.
                        ClientDeviceUserDB_Manager.setAutomaticFileDownload( Global.navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase, false);
                    }
                    catch ( Exception e)
                    {
                        Console.WriteLine( e.Message);
                    }
                }

                if( this.RemoveTempFiles)
                {
                    String relTempFilePath = "";

                    // The temp folder path is built as a relative path with a platform-specific
                    // prefix: a single backslash on Android, and a parent-directory step on every
                    // other platform.
                    if( Device.RuntimePlatform == "Android")
                    {
                        relTempFilePath = "\\" + Global.TempDirectoryRelative;
                    }
                    else
                    {
                        relTempFilePath = "..\\" + Global.TempDirectoryRelative;
                    }

                    CRDirectoryIO directoryIO = new CRDirectoryIO();
                    CRDirectoryInfo tmpDir = new CRDirectoryInfo( new FilePathApp(  relTempFilePath));
                    if( tmpDir.Exists)
                    {
                        Console.WriteLine( tmpDir.FullName);

                        foreach( FilePathApp filepath in directoryIO.GetFiles( new FilePathApp(  relTempFilePath)))
                        {
                            CRFileIO fileIO = new CRFileIO();
                            // Only ".jpg" files lying directly in the temp folder are removed;
                            // files with other extensions stay.
                            if(( fileIO.Exists( filepath)) && ( filepath.ToString().EndsWith( ".jpg")))
                            {
                                fileIO.Delete( filepath);
                            }
                        }

                        foreach( FilePathApp capturedir in directoryIO.GetDirectories( new FilePathApp(  relTempFilePath)))
                        {
                            CRDirectoryIO fileIO = new CRDirectoryIO();
                            // A subdirectory is removed only if its path string, as returned by
                            // GetDirectories, starts with the literal "..\tmp\capture".
                            if(( fileIO.Exists( capturedir)) && ( capturedir.ToString().StartsWith( "..\\tmp\\capture")))
                            {
                                fileIO.Delete( capturedir);
                            }
                        }
                    }
                }
            }).ContinueWith( (t) =>
            {


            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Keeps the stored automatic-download flag equal to RemoveFiles, and is called from that
        /// property's setter.
        /// </summary>
        private void RemoveFilesCheckBox_onSwitchChanged()
        {
            bool newValue = RemoveFiles;
            // The stored flag is an integer where 1 means on; any other value reads as off.
            bool origValue = Global.navigationState.ClientDeviceUserDB.automaticfiledownload == 1;

            // Writing only on a difference avoids a database update when the value is unchanged.
            if(  newValue != origValue)
            {
                ClientDeviceUserDB_Manager.setAutomaticFileDownload( Global.navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase, newValue);
            }
        }
    }
}

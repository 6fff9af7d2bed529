/*
 * Deletes files named IMG_*.jpg from the temporary image folder and reports the outcome in a
 * message dialog. IsWorking is raised around the work so a bound page can show a busy state. Any
 * exception during the scan or the deletes is logged and turned into an error message, so it never
 * escapes the command.
 */
using System.Threading.Tasks;
using RenraTec;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using RenraTec.Models;
using System.Collections.ObjectModel;
using System.IO;

namespace BelroVan.ViewModels
{
    public class UserSettingsCleanupImagesPage_ViewModel : ViewModel_Base
    {
        ObservableCollection<FileInfo> fileList;
        public ObservableCollection<FileInfo> FileList
        {
            get { return fileList; }
            set
            {
                fileList = value;
                OnPropertyChanged("FileList");
            }
        }

        bool _isWorking = false;
        public bool IsWorking
        {
            get { return _isWorking; }
            set
            {
                _isWorking = value;
                OnPropertyChanged("IsWorking");
            }
        }

        public UserSettingsCleanupImagesPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            FileList = new ObservableCollection<FileInfo>();
        }

        public ICommand CleanImagesCommand
        {
            get
            {
                return new Command(async () =>
                {
                    FileList.Clear();
                    string results = "";
                    IsWorking = true;
                    // The one-second wait comes after IsWorking is set, so bindings can show the
                    // busy state before the file loop, which runs synchronously.
                    await Task.Delay(1000);
                    try
                    {
                        DirectoryInfo imageDirectory = new DirectoryInfo(Global.TemporaryImageFolder);
                        foreach (FileInfo file in imageDirectory.GetFiles())
                        {
                            // The match is case-sensitive and exact: IMG_1.jpg is deleted, but
                            // IMG_1.JPG and photo.jpg are kept. GetFiles reads only the top
                            // folder, not subfolders.
                            if (file.Extension == ".jpg" && file.Name.StartsWith("IMG_"))
                            {
                                file.Delete();
                            }
                        }
                        results = "Temporary image file cleanup completed.";

                    } catch (Exception ex)
                    {
                        results = "Error cleaning temp image files";
                        Global.Logger?.LogError(results + " " + ex.Message);
                    }
                    // The catch does not rethrow, so this reset and the dialog run after both
                    // success and failure.
                    IsWorking = false;
                    await navigationState.navigationCoordinator.DisplayMessage("Completed", results, "Ok", null, null);
                });
            }
        }
    }
}

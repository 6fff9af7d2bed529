/*
 * Reads a local log file into a bindable string when the view model is constructed, and offers a
 * command that emails a log file chosen by platform. FileContents raises a change notification on
 * each set, so a bound view refreshes. The constructor fills it once, and nothing here reads the
 * file again. SendFile picks a path by runtime platform and hands a one-item list to the
 * navigation coordinator only when that file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace BelroVan.ViewModels.Debug
{
    /// <summary>
    /// Support for viewing debugging file in the app.
    /// </summary>
    public class DebugFileViewer_ViewModel : ViewModel_Base
    {
        string fileContents;

        /// <summary>
        /// The debugging file..
        /// </summary>
        public string FileContents
        {
            get => fileContents;
            set
            {
                fileContents = value;
                OnPropertyChanged("FileContents");
            }
        }

        /// <summary>
        /// Create the model, read the file.
        /// </summary>
        /// <param name="navigationState"></param>
        public DebugFileViewer_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            ReadFile();
        }

        private void ReadFile()
        {
            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                , "000debuglog.txt");
            // If the file is missing, FileContents keeps its null default rather than becoming an
            // empty string.
            if (File.Exists(filepath))
            {
                FileContents = File.ReadAllText(filepath);
            }
        }

        public System.Windows.Input.ICommand SendFile
        {
            // The getter builds a new Command on each read, so the binding holds whichever
            // instance it read.
            get => new Command(async () =>
            {
                string path = "";
                // Windows Phone and Samsung Tablets
                if (Device.RuntimePlatform == "Android")
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                    , "000debuglog.txt");
                }

                // iPhone
                if (Device.RuntimePlatform == "iOS")
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
                                    , "debuglog.txt");
                }


                // On platforms other than Android and iOS the path stays empty, so no email is
                // attempted.
                if (path.Length > 0)
                    if (File.Exists(path))
                    {
                        var files = new List<string>() { path };
                        // Email it

                        await navigationState.navigationCoordinator.SendLogsViaEmail(files);
                    }
            });
        }

    }
}

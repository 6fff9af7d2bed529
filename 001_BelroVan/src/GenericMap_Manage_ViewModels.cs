/*
 * Holds map file descriptors and the view model for a map layers screen. GenericMap_File stores a
 * path, a file name taken from that path, a file mode and a visibility flag.
 * GenericMap_FileSyncFile pairs a synced file with a file mode. GenericMap_Layers_ViewModel keeps
 * its args, and CheckForChanges reorders the map view model's files list to follow the order of
 * the cells in _cells.
 */
using RenraTec.Models.FileSync;
using Plugin.Media.Abstractions;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BelroVan
{
    public class GenericMap_File
    {
        public GenericMap_FileMode FileMode { get; set; }
        /// <summary>
        /// Path and name default to empty strings and Visible to true; FileMode keeps its default
        /// unless the two-argument constructor sets it.
        /// </summary>
        public string FilePath { get; set; } = "";
        public string FileName { get; set; } = "";
        public bool Visible { get; set; } = true;

        public GenericMap_File() { }

        public GenericMap_File(string filePath)
        {
            FilePath = filePath;
            // Path.GetFileName keeps only the last path segment, so "/data/maps/north.kmz" gives
            // "north.kmz".
            FileName = System.IO.Path.GetFileName(filePath);
        }

        public GenericMap_File(string filePath, GenericMap_FileMode fileMode)
        {
            FilePath = filePath;
            FileMode = fileMode;
            FileName = System.IO.Path.GetFileName(filePath);
        }
    }

    public class GenericMap_FileSyncFile
    {
        public IFileSyncFile FileSyncFile { get; set; }
        public GenericMap_FileMode FileMode { get; set; }

        public GenericMap_FileSyncFile() { }

        public GenericMap_FileSyncFile(IFileSyncFile fileSyncFile)
        {
            FileSyncFile = fileSyncFile;
        }

        public GenericMap_FileSyncFile(IFileSyncFile fileSyncFile, GenericMap_FileMode fileMode)
        {
            FileSyncFile = fileSyncFile;
            FileMode = fileMode;
        }
    }

    public class GenericMap_Layers_ViewModel : ViewModel_Base
    {
        private GenericMap_Layers_ViewModel_Args args = null;
        /// <summary>
        /// The map view model whose files list CheckForChanges reorders.
        /// </summary>
        private GenericMap_ViewModel genericMapViewModel;

        public string ScreenTitle
        {
            get
            {
                return _ScreenTitle;
            }
        }

        private string _ScreenTitle = "Layers";


        public GenericMap_Layers_ViewModel(NavigationState navigationState, GenericMap_Layers_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
        }

        public override void RefreshData()
        {
        }

        /// <summary>
        /// For each cell position i, a tagged file found in files at another index is removed and
        /// reinserted at i. With files [A, B] and cells [B, A]: at i = 0, B moves to the front,
        /// giving [B, A]; at i = 1, A is already in place. Contains and IndexOf use Equals, which
        /// for GenericMap_File as defined here is reference equality.
        /// </summary>
        private void CheckForChanges()
        {
            int currentIndex = 0;

            foreach (CRCell cell in _cells)
            {
                if (cell.Tag is GenericMap_File)
                {
                    GenericMap_File map = (GenericMap_File)cell.Tag;

                    if (genericMapViewModel.files.Contains(map) && genericMapViewModel.files.IndexOf(map) != currentIndex)
                    {
                        genericMapViewModel.files.Remove(map);
                        genericMapViewModel.files.Insert(currentIndex, map);
                    }
                }
                // The index advances for every cell, including cells without a map file. A map
                // cell can therefore target an index past the end of files, which makes Insert
                // throw ArgumentOutOfRangeException.
                currentIndex++;
            }
        }

        public void ResetData()
        {
        }
    }
}

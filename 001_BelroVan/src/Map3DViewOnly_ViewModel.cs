/*
 * Backs a read-only 3D map screen; it holds its args and the device user's ID, and RefreshData
 * adds no cells. Private helpers turn a map-type string into a heading, resolve a file reference
 * ID to a local file name, check that image files exist on disk, and gather a map's file
 * references for download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;

namespace BelroVan
{
    public class Map3DViewOnly_ViewModel : ViewModel_Base
    {
        public Map3DDB map3DDB;

        /// <summary>
        /// Empty-Guid text until the constructor replaces it with the device user's ID, so
        /// ClientDeviceUserDB must be set on the navigation state.
        /// </summary>
        public string _UserID = System.Guid.Empty.ToString();

        public Map3DViewOnly_ViewModel(NavigationState navigationState, Map3DViewOnly_Args _args)
            : base(navigationState)
        {
            args = _args;

            _UserID = navigationState.ClientDeviceUserDB.userid.ToString();
        }

        public string ScreenTitle
        {
            get
            {
                return "View 3D Map";
            }
        }

        Map3DViewOnly_Args args;
        #region RefreshData
        public override void RefreshData()
        {
        }
        #endregion RefreshData

        /// <summary>
        /// First match wins, so a value holding both "SYBEBEX" and "EC" gives the SYBEBEX header; the
        /// check is case-sensitive apart from the two SYBEBEX spellings.
        /// </summary>
        private string GetMapTypeHeader(string mapTypeValue)
        {
            // Returned when no keyword matches, e.g. "Soil survey" gives "Map"; a null value
            // throws on the first Contains.
            string ret = "Map";

            if (mapTypeValue.Contains("Sybebex") || mapTypeValue.Contains("SYBEBEX"))
            {
                ret = "SYBEBEX Map";
            }
            else if (mapTypeValue.Contains("Elevation"))
            {
                ret = "Elevation Map";
            }
            else if (mapTypeValue.Contains("EC"))
            {
                ret = "EC Map";
            }
            else if (mapTypeValue.Contains("Drainage"))
            {
                ret = "Drainage Plan";
            }


            return ret;
        }

        private string GetImageLocalFileName(string fileRefID)
        {
            string ret = "";
            // Null, empty and empty-Guid IDs, and IDs with no stored reference, all give an empty
            // string rather than null.
            if (!string.IsNullOrEmpty(fileRefID) && !fileRefID.Equals(System.Guid.Empty.ToString()))
            {
                FileReferenceDB fileRef = FileReferenceDB_Manager.getFileReference(fileRefID);
                if (fileRef != null)
                {
                    ret = FileReferenceDB_Manager.LocalFileName(fileRef);
                }
            }
            return ret;

        }

        private bool imageFilesExist(List<string> fileNames)
        {
            // Starts true, so an empty list passes; blank names are skipped, and the loop runs on
            // after a miss, so one missing file among many gives false.
            bool ret = true;
            foreach (string fileName in fileNames)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Existence is checked on the local file system using the name as a path.
                    if (!System.IO.File.Exists(fileName))
                    {
                        ret = false;
                    }
                }
            }
            return ret;
        }

        private void onImageDownloadPressed(object Tag)
        {
            // A single reference gives a one-item download list. A map gives one item per set ID
            // among its first three slots, skipping empty and empty-Guid IDs.
            if(Tag is FileReferenceDB)
            {
                FileReferenceDB fileReference = Tag as FileReferenceDB;
                List<FileDownload_FileReferenceDB> fileDownload_FileReferenceDBs = new List<FileDownload_FileReferenceDB>();
                FileDownload_FileReferenceDB thisPic = new FileDownload_FileReferenceDB();
                thisPic.fileReferenceDB = fileReference;
                fileDownload_FileReferenceDBs.Add(thisPic);
            }
            else if ( Tag is Map3DDB)
            {
                List<FileDownload_FileReferenceDB> fileDownload_FileReferenceDBs = new List<FileDownload_FileReferenceDB>();
                Map3DDB _Map3DOBJ = Tag as Map3DDB;
                // Each slot is checked on its own, so a map with only slot 3 set gives a one-item
                // list.
                if (!string.IsNullOrEmpty(_Map3DOBJ.fileReferenceID1) && !_Map3DOBJ.fileReferenceID1.Equals(System.Guid.Empty.ToString()))
                {
                    FileReferenceDB fileReference1 = FileReferenceDB_Manager.getFileReference(_Map3DOBJ.fileReferenceID1);
                    fileDownload_FileReferenceDBs.Add(new FileDownload_FileReferenceDB(fileReference1));
                }
                if (!string.IsNullOrEmpty(_Map3DOBJ.fileReferenceID2) && !_Map3DOBJ.fileReferenceID2.Equals(System.Guid.Empty.ToString()))
                {
                    FileReferenceDB fileReference2 = FileReferenceDB_Manager.getFileReference(_Map3DOBJ.fileReferenceID2);
                    fileDownload_FileReferenceDBs.Add(new FileDownload_FileReferenceDB(fileReference2));
                }
                if (!string.IsNullOrEmpty(_Map3DOBJ.fileReferenceID3) && !_Map3DOBJ.fileReferenceID3.Equals(System.Guid.Empty.ToString()))
                {
                    FileReferenceDB fileReference3 = FileReferenceDB_Manager.getFileReference(_Map3DOBJ.fileReferenceID3);
                    fileDownload_FileReferenceDBs.Add(new FileDownload_FileReferenceDB(fileReference3));
                }
            }
        }

        private void onPicsCellPressed(object Tag)
        {
        }

        private void onMapPressed(object Tag)
        {

        }

        private void onImagePressed(object Tag)
        {
            // Tags of any other type are ignored.
            if (Tag is string)
            {
                string _localFileName = Tag as string;
                string ext = System.IO.Path.GetExtension(_localFileName);
                // Only existing files whose extension is not .bmp, .jpg or .pdf pass; the match is
                // case-sensitive, so a .JPG file passes.
                if (System.IO.File.Exists(_localFileName) && (ext != ".bmp") && (ext != ".jpg") && (ext != ".pdf"))
                {
                }
            }
        }

        public void ResetData()
        {
        }
        private void EditButtonPressed2(object Tag)
        {
        }


    }

    public class Map3DViewOnly_Args
    {
     public Map3DDB map3DDB { get; set; }
    }
}

/*
 * Groups the sync files that a missing-file screen must fetch: the main list, an optional
 * elevation grid file, other files, and the map viewer type. otherFileSyncFiles starts as an empty
 * list, while fileSyncFiles starts null.
 */
using System.Collections.Generic;
using RenraTec.Models;

namespace BelroVan
{
    public class FileNotDownloaded_Args
    {
        public List<GenericMap_FileSyncFile> fileSyncFiles;
        public GenericMap_FileSyncFile elevationGridFile;
        public List<GenericMap_FileSyncFile> otherFileSyncFiles = new List<GenericMap_FileSyncFile>();
        public GenericMap_ViewerType mapViewerType;
        public FileNotDownloaded_Args()
        {
        }
    }
}

/*
 * Describes persisted sync settings through async Save and Delete. They cover enable and
 * activation flags and a storage limit. They also cover automatic sync with its interval, parallel
 * upload and download counts, default filters and topic types.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncSetting
    {
        bool Enabled { get; set; }
        bool MinimizeCaching { get; set; }
        Guid FileSyncSettingID { get; set; }
        long MaxStorage { get; set; }
        bool ExistsInDatabase { get; set; }
        bool AutoSync { get; set; }
        long AutoSyncInterval { get; set; }
        bool UseOldFiles { get; set; }


        bool Activated { get; set; }

        int NumberOfParallelUploads { get; set; }
        int NumberOfParallelDownloads { get; set; }

        String DefaultFilterType { get; set; }
        bool DefaultFiltersCreated { get; set; }

        List<String> TopicTypes { get; set; }

        String TopicSelection { get; set; }

        Task Save();

        Task Delete();
    }
}

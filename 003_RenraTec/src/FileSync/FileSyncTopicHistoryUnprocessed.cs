/*
 * Groups a topic, one of its history records and that topic's file filters into one data holder.
 */
using System.Collections.Generic;

using RenraTec.Models.FileSync;

namespace RenraTec.FileSync
{
    public class FileSyncTopicHistoryUnprocessed
    {
        public IFileSyncTopic FileSyncTopic { get; set; }
        public IFileSyncTopicHistory FileSyncTopicHistory { get; set; }
        public List<IFileSyncFileFilter> TopicFileFilters { get; set; }
    }
}

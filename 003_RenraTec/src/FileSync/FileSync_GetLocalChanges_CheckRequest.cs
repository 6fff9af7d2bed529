/*
 * Base for local-change requests, holding the topic and the list of file filters that apply to it.
 */
using RenraTec.Models.FileSync;
using System.Collections.Generic;

namespace RenraTec.FileSync
{
    public class FileSync_GetLocalChanges_CheckRequest
    {
        public IFileSyncTopic FileSyncTopic { get; set; }
        public List<IFileSyncFileFilter> TopicFileFilters { get; set; }
    }
}

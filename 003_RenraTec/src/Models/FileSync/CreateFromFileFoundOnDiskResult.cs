/*
 * Pairs a newly created sync-file record with the rows whose saving was deferred to the caller.
 */
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public class CreateFromFileFoundOnDiskResult
    {
        public IFileSyncFile FileSyncFile;
        public List<IBaseRow_FastUpdate3>  FastUpdates =    new List<IBaseRow_FastUpdate3>();


        public CreateFromFileFoundOnDiskResult()
        {
            
        }
    }
}

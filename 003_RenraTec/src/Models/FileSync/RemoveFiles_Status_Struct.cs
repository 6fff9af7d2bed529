/*
 * Tracks a file-removal request: stage, farm name, and running counts of files and bytes deleted.
 * Updates go through methods that take one private lock. GetStruct copies every field into a
 * DataContract snapshot that can be serialised or handed out apart from the live status object.
 */
using System.Runtime.Serialization;

namespace RenraTec.Models.FileSync
{
    

    public class RemoveFiles_Status
    {
        public int FilesDeleted;
        public long BytesDeleted;
        public string Stage = "Starting";
        private object _lock = new object();
        
        
        public System.Guid RequestID = System.Guid.Empty;
        public string FarmName = "";
        
        public RemoveFiles_Status(System.Guid requestID)
        {
            RequestID = requestID;
        }

        /// <summary>
        /// Counts one file and adds its size under a single lock, so the count and the byte total
        /// move together. Example: adding files of 100 and 250 bytes gives 2 files and 350 bytes.
        /// </summary>
        public void AddFile(long fileSize)
        {
            lock (_lock)
            {
                FilesDeleted++;
                BytesDeleted += fileSize;
            }
        }

        public void SetStage(string stage)
        {
            lock (_lock)
            {
                Stage = stage;
            }
        }
        public void SetFarmName(string farmName)
        {
            lock (_lock)
            {
                FarmName = farmName;
            }
        }
        
        
        /// <summary>
        /// Copies the counters, stage, request ID and farm name as they stand at the moment of the
        /// call.
        /// </summary>
        public RemoveFiles_Status_Struct GetStruct()
        {
            var retval = new RemoveFiles_Status_Struct()
            {
                Stage = Stage, 
                RequestID = RequestID,
                FilesDeleted = FilesDeleted,
                BytesDeleted = BytesDeleted,
                FarmName = FarmName
            };
            return retval;
        }
    }

    [DataContract]
    public class RemoveFiles_Status_Struct
    {
        [DataMember] 
        public string Stage
        {
            get;
            set;
        }

        
        [DataMember] 
        public System.Guid RequestID
        {
            get;
            set;
        }
        
        [DataMember] 
        public int FilesDeleted
        {
            get;
            set;
        }
        
        [DataMember] 
        public long BytesDeleted
        {
            get;
            set;
        }
        
        [DataMember] 
        public string FarmName
        {
            get;
            set;
        }

        /// <summary>
        /// The snapshot defaults to zero counts, empty strings and an empty GUID, unlike the status
        /// object, whose stage starts as "Starting".
        /// </summary>
        public RemoveFiles_Status_Struct()
        {
            Stage = "";
            RequestID = System.Guid.Empty;
            FilesDeleted = 0;
            BytesDeleted = 0;
            FarmName = "";
        }
    }
}

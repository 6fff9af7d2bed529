/*
 * Tracks a re-enable request's stage and farm name. The setters take a private lock, and GetStruct
 * copies the stage, request ID and farm name into a DataContract snapshot. That snapshot can be
 * serialised or handed out apart from the live status object.
 */
using System.Runtime.Serialization;

namespace RenraTec.Models.FileSync
{
    

    public class ReEnableFiles_Status
    {
        /// <summary>
        /// Starts as "Starting", and SetStage replaces it.
        /// </summary>
        public string Stage = "Starting";
        private object _lock = new object();
        
        
        public System.Guid RequestID = System.Guid.Empty;
        public string FarmName = "";
        
        public ReEnableFiles_Status(System.Guid requestID)
        {
            RequestID = requestID;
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
        
        
        public ReEnableFiles_Status_Struct GetStruct()
        {
            var retval = new ReEnableFiles_Status_Struct()
            {
                Stage = Stage, 
                RequestID = RequestID,
                FarmName = FarmName
            };
            return retval;
        }
    }

    [DataContract]
    public class ReEnableFiles_Status_Struct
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
        public string FarmName
        {
            get;
            set;
        }

        /// <summary>
        /// The snapshot defaults to empty strings and an empty GUID, unlike the status object,
        /// whose stage starts as "Starting".
        /// </summary>
        public ReEnableFiles_Status_Struct()
        {
            Stage = "";
            RequestID = System.Guid.Empty;
            FarmName = "";
        }
    }
}

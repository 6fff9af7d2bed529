/*
 * Describes file sync topics and the requests and reply for listing them. Each FileSyncTopic_V1
 * carries an ID, description, folder location, type string, four permission flags and company,
 * farm and field Guids. V1 requests send a TopicTypes string, and V2 requests send a DeviceTypes
 * string plus a TopicTypesList; both also carry Test1. The result wraps a _V1 payload with the
 * topic list and error text.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class FileSyncTopic_V1
    {

        public Guid FileSyncTopicID { get; set; }   
        public string Description { get; set; } 
        public string FolderLocation { get; set; }
        public string TopicType { get; set; }
        public bool CanRead { get; set; }
        public bool CanWrite { get; set; }  
        public bool CanDelete { get; set; }
        public bool IsOwner { get; set; }
        public Guid CompanyID { get; set; }
        public Guid FarmID { get; set; } 
        public Guid FieldID { get; set; }

        public FileSyncTopic_V1()
        {
            FileSyncTopicID = Guid.Empty;
            Description = "";
            FolderLocation = "";
            TopicType = "";
            CanRead = false;
            // CanDelete is not assigned here but still starts false as a bool default, so a new
            // topic grants no permissions.
            CanWrite = false;
            IsOwner = false;
            CompanyID = Guid.Empty;
            FarmID = Guid.Empty;
            FieldID = Guid.Empty;
        }
    }

    public class GetFileSyncTopicsRequest_V1
    {
        public string Test1 { get; set; }
        public string TopicTypes { get; set; }

        public GetFileSyncTopicsRequest_V1()
        {
            Test1 = "";
            TopicTypes = "";
        }

    }

    public class GetFileSyncTopicsRequest_V2
    {
        public string Test1 { get; set; }
        public string DeviceTypes { get; set; }
        public List<string> TopicTypesList { get; set; }

        public GetFileSyncTopicsRequest_V2()
        {
            Test1 = "";
            DeviceTypes = "";
            // Starts empty, not null, so a V2 request can be filled by adding entries.
            TopicTypesList = new List<string>();
        }

    }
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncTopicsResult
    {
        public GetFileSyncTopicsResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncTopicsResult_V1
    {
        public List<FileSyncTopic_V1> Topics { get; set; } = new List<FileSyncTopic_V1>();
        public string ErrorMessage { get; set; } = "";
    }
}

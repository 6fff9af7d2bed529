/*
 * Models asking which files need uploading. FileSyncFileUploadsRequiredRequest_V1 sends a list of
 * ID-and-size rows. FileSyncFileUploadsRequiredRequestResult_V1 returns a list of rows, each with
 * Success, AlreadyExists and the ID. FileSyncFileIDAndSize joins ID, size and AlreadyExists in one
 * public row, and GetFileSyncFileUploadsRequiredResult carries a list of them with Errors and
 * ErrorMessage. Only [JsonProperty] members are serialized in the OptIn classes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Plain class without JSON attributes. Every row starts with an empty ID, zero size and
    /// AlreadyExists false.
    /// </summary>
    public class FileSyncFileIDAndSize
    {
        public string FileSyncFileID { get; set; }
        public long FileSize { get; set; }
        public bool AlreadyExists { get; set; }


        public FileSyncFileIDAndSize()
        {
            FileSyncFileID = "";
            FileSize = 0;
            AlreadyExists = false;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileUploadsRequiredRequestResult_V1
    {

        [JsonProperty]
        public List<FileSyncFileUploadsRequiredRequestResultRow_V1> FileList
        {
            get { return _FileList; }
            set{ _FileList = value; }
        }
        /// <summary>
        /// Initialized empty so a reply that omits FileList still exposes a list rather than null.
        /// </summary>
        private List<FileSyncFileUploadsRequiredRequestResultRow_V1> _FileList = new List<FileSyncFileUploadsRequiredRequestResultRow_V1>();

    }

    /// <summary>
    /// Reply rows carry no FileSize. Only the request row and FileSyncFileIDAndSize hold a size for
    /// a given ID.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileUploadsRequiredRequestResultRow_V1
    {

        [JsonProperty]
        public bool Success
        {
            get {  return _Success; }
            set {  _Success = value; }
        }
        /// <summary>
        /// A per-row flag that starts false, so one reply can mix successful and failed files.
        /// </summary>
        private bool _Success = false;


        [JsonProperty]
        public bool AlreadyExists
        {
            get { return _AlreadyExists; }
            set { _AlreadyExists = value; }
        }
        private bool _AlreadyExists = false;

        [JsonProperty]
        public string FileSyncFileID 
        {
            get{ return _FileSyncFileID; }
            set{ _FileSyncFileID = value; }
        }
        private string _FileSyncFileID = "";

    }



    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileUploadsRequiredRequest_V1
    {

        [JsonProperty]
        public List<FileSyncFileUploadsRequiredRequestRow_V1> FileList
        {
            get { return _FileList; }
            set { _FileList = value; }
        }
        private List<FileSyncFileUploadsRequiredRequestRow_V1> _FileList = new List<FileSyncFileUploadsRequiredRequestRow_V1>();

    }

    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncFileUploadsRequiredRequestRow_V1
    {

        [JsonProperty]
        public string FileSyncFileID
        {
            get { return _FileSyncFileID; }
            set { _FileSyncFileID = value; }
        }
        private string _FileSyncFileID = "";

        [JsonProperty]
        public long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }
        private long _FileSize = 0;
    }


    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncFileUploadsRequiredResult 
    {
        public bool Errors;
        public string ErrorMessage = "";
        public List<FileSyncFileIDAndSize> FileList = new List<FileSyncFileIDAndSize>();

    }



}

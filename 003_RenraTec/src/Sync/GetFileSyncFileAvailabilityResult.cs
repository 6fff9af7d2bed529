/*
 * Models a file availability check: a request list of server file IDs with sizes, a reply list
 * telling per ID whether the file is available, and a public flat result. The request and reply
 * classes are internal and OptIn, so Json.NET sees only their [JsonProperty] members.
 * FileSyncServerFileIDAndAvailability joins ID, size and availability in one public row, and
 * GetFileSyncFileAvailabilityResult carries a list of those rows with Errors and ErrorMessage.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    internal class FileSyncServerFileAvailabilityRequestResult_V1
    {

        [JsonProperty]
        public bool Success {get; set;}

        [JsonProperty]
        public List<FileSyncServerFileAvailabilityRequestResultRow_V1> FileList
        {
            get { return _FileList; }
            set{ _FileList = value; }
        }
        /// <summary>
        /// Starting the list empty means a reply whose JSON omits FileList still yields a list to
        /// enumerate instead of null.
        /// </summary>
        private List<FileSyncServerFileAvailabilityRequestResultRow_V1> _FileList = new List<FileSyncServerFileAvailabilityRequestResultRow_V1>();

    }

    [JsonObject(MemberSerialization.OptIn)]
    internal class FileSyncServerFileAvailabilityRequestResultRow_V1
    {

        [JsonProperty]
        public string FileSyncServerFileID 
        {
            get{ return _FileSyncServerFileID; }
            set{ _FileSyncServerFileID = value; }
        }
        /// <summary>
        /// IDs here are strings, not Guids, and default to empty.
        /// </summary>
        private string _FileSyncServerFileID = "";


        [JsonProperty]
        public bool Available
        {
            get {  return _Available; }
            set {  _Available = value; }
        }
        private bool _Available = false;
    }



    [JsonObject(MemberSerialization.OptIn)]
    internal class FileSyncServerFileAvailabilityRequest_V1
    {

        [JsonProperty]
        public List<FileSyncServerFileAvailabilityRequestRow_V1> FileList
        {
            get { return _FileList; }
            set { _FileList = value; }
        }
        private List<FileSyncServerFileAvailabilityRequestRow_V1> _FileList = new List<FileSyncServerFileAvailabilityRequestRow_V1>();

    }

    [JsonObject(MemberSerialization.OptIn)]
    internal class FileSyncServerFileAvailabilityRequestRow_V1
    {

        [JsonProperty]
        public string FileSyncServerFileID
        {
            get { return _FileSyncServerFileID; }
            set { _FileSyncServerFileID = value; }
        }
        private string _FileSyncServerFileID = "";

        [JsonProperty]
        public long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }
        private long _FileSize = 0;
    }



    /// <summary>
    /// Not marked for OptIn serialization. Every row starts with an empty ID, zero size and
    /// Available false.
    /// </summary>
    public class FileSyncServerFileIDAndAvailability
    {

        public string FileSyncServerFileID { get; set; }
        public long FileSize { get; set; }
        public bool Available { get; set; }


        public FileSyncServerFileIDAndAvailability()
        {
            FileSyncServerFileID = "";
            FileSize = 0;
            Available = false;
        }
    }


    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncFileAvailabilityResult 
    {
        public bool Errors;
        public string ErrorMessage = "";
        /// <summary>
        /// Starts empty, so a result built after an error can still be iterated.
        /// </summary>
        public List<FileSyncServerFileIDAndAvailability> FileList = new List<FileSyncServerFileIDAndAvailability>();

    }


}

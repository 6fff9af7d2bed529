/*
 * JSON message confirming one server file upload by instance ID with a free-text status string.
 */
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// OptIn limits JSON to the two marked properties, so the private fields never appear in the
    /// JSON.
    /// </summary>
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class FileSyncServerFileUploadConfirmation_V1
    {
        private Guid _FileSyncServerFileInstanceID = Guid.Empty;
        /// <summary>
        /// No set of allowed status values is defined here; it starts empty.
        /// </summary>
        private string _Status = "";

        [Newtonsoft.Json.JsonProperty]
        public Guid FileSyncServerFileInstanceID
        {
            get => _FileSyncServerFileInstanceID;
            set => _FileSyncServerFileInstanceID = value;
        }

        [Newtonsoft.Json.JsonProperty]
        public string Status
        {
            get => _Status;
            set => _Status = value;
        }

        public FileSyncServerFileUploadConfirmation_V1()
        {
        }
    }
}

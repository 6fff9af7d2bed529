/*
 * JSON reply to one upload confirmation, carrying the server file instance ID, a success flag and
 * an error message.
 */
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// With OptIn, only the three JsonProperty members are written to JSON; the private backing
    /// fields are left out, so renaming them does not change the JSON.
    /// </summary>
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class FileSyncServerFileUploadConfirmationResult_V1
    {
        private bool _Success = false;
        private Guid _FileSyncServerFileInstanceID = Guid.Empty;

        [Newtonsoft.Json.JsonProperty]
        public Guid FileSyncServerFileInstanceID
        {
            get => _FileSyncServerFileInstanceID;
            set => _FileSyncServerFileInstanceID = value;
        }

        [Newtonsoft.Json.JsonProperty]
        public bool Success
        {
            get => _Success;
            set => _Success = value;
        }

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";

        public FileSyncServerFileUploadConfirmationResult_V1()
        {
        }
    }
}

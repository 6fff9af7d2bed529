/*
 * Per-field upload outcome echoing FieldID and CFVFieldID, letting a caller match each entry to a
 * requested field.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ClimateFieldView_UploadStandardMaps_Field_Result_V1
    {
        /// <summary>
        /// No initializer, so a new instance reads false until set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [Newtonsoft.Json.JsonProperty]
        public string CFVFieldID { get; set; } = "";
    }
}

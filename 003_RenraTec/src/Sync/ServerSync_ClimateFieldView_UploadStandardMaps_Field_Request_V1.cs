/*
 * Names one field for a standard-map upload by its FieldID Guid and its CFVFieldID string, both
 * starting empty.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ClimateFieldView_UploadStandardMaps_Field_Request_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [Newtonsoft.Json.JsonProperty]
        public string CFVFieldID { get; set; } = "";
    }
}

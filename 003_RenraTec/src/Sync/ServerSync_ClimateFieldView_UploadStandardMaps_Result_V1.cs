/*
 * JSON reply to a standard-map upload: an overall success flag, an error message, and one result
 * entry per field.
 */
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ClimateFieldView_UploadStandardMaps_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";
       
        /// <summary>
        /// Starts as an empty list, so a reply deserialized with no Fields property still gives an
        /// empty list instead of null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<ServerSync_ClimateFieldView_UploadStandardMaps_Field_Result_V1> Fields { get; set; } =
            new List<ServerSync_ClimateFieldView_UploadStandardMaps_Field_Result_V1>();
    }
}

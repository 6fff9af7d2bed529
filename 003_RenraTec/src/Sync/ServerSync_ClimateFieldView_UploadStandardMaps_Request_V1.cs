/*
 * JSON request to upload standard maps for one company and farm, each identified both by a Guid
 * and by a CFV string ID.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ClimateFieldView_UploadStandardMaps_Request_V1
    {
        /// <summary>
        /// Sent alongside the Fields list; this class does not enforce any link between the two,
        /// and both are always serialized.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public bool AllFields { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [Newtonsoft.Json.JsonProperty]
        public string CFVOrgID { get; set; } = "";

        [Newtonsoft.Json.JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;

        [Newtonsoft.Json.JsonProperty]
        public string CFVFarmID { get; set; } = "";

        /// <summary>
        /// Starts as an empty list rather than null, so callers can add field entries directly
        /// without creating it first.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<ServerSync_ClimateFieldView_UploadStandardMaps_Field_Request_V1> Fields { get; set; } =
            new List<ServerSync_ClimateFieldView_UploadStandardMaps_Field_Request_V1>();
    }
}

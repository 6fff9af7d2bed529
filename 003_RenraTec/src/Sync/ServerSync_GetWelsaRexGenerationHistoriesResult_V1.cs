/*
 * Returns generation history rows behind a success flag, each row recording who created it, for
 * which company, farm and field, its acreage figures and a description. Every property is marked
 * under OptIn and has an initializer, so a row missing members deserializes with empty strings,
 * Guid.Empty IDs and zero numbers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetWelsaRexGenerationHistoriesResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public List<ServerSync_GetWelsaRexGenerationHistories_Row_V1> Histories { get; set; }
            = new List<ServerSync_GetWelsaRexGenerationHistories_Row_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetWelsaRexGenerationHistories_Row_V1
    {
        [JsonProperty]
        public Guid WelsaRexGenerationHistoryID { get; set; } = Guid.Empty;
        /// <summary>
        /// A raw long, not a DateTime; turning it into a time is left to whoever reads the row.
        /// </summary>
        [JsonProperty]
        public long CreatedTimeStamp { get; set; } = 0;
        [JsonProperty]
        public Guid CreatedByUserID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CreatedByFullName { get; set; } = "";
        [JsonProperty]
        public Guid CreatedByClientDeviceID { get; set; } = Guid.Empty;
        /// <summary>
        /// The row keeps two company pairs, CreatedByCompanyID with its name and CompanyID with its
        /// name, and nothing here makes them equal.
        /// </summary>
        [JsonProperty]
        public Guid CreatedByCompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CreatedByCompanyName { get; set; } = "";
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CompanyName { get; set; } = "";
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string FarmName { get; set; } = "";
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string FieldName { get; set; } = "";
        /// <summary>
        /// AcresGPS and BillingAcres are separate values; nothing here ties one to the other.
        /// </summary>
        [JsonProperty]
        public double AcresGPS { get; set; } = 0;
        [JsonProperty]
        public string Description { get; set; } = "";
        /// <summary>
        /// DetailsJson holds JSON as a plain string, so it is escaped inside the outer JSON and
        /// must be parsed separately.
        /// </summary>
        [JsonProperty]
        public string DetailsJson { get; set; } = "";
        [JsonProperty]
        public double BillingAcres { get; set; } = 0;
    }
}

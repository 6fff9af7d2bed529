/*
 * JSON request for a company's scouting acres between two dates, sent as separate year, month and
 * day integers.
 */
using System;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Request_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Year1, Month1 and Day1 form the first date; nothing here checks that they make a valid
        /// date.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Year1 { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public int Month1 { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public int Day1 { get; set; }

        /// <summary>
        /// Year2, Month2 and Day2 form the second date; like the first, all three start at 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public int Year2 { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public int Month2 { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public int Day2 { get; set; }

        public ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Request_V1()
        {
        }
    }
}

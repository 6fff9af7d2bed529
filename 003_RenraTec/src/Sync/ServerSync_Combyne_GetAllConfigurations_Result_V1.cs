/*
 * JSON reply listing configurations as three-part tuples, with a success flag and an error
 * message.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [Newtonsoft.Json.JsonObject((Newtonsoft.Json.MemberSerialization.OptIn))]
    public class ServerSync_Combyne_GetAllConfigurations_Result_V1
    {
        [Newtonsoft.Json.JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Tuple element names are not kept in JSON; Newtonsoft writes each entry with members
        /// Item1, Item2 and Item3.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public List<(Guid, string, string)> Configurations { get; set; } = new List<(Guid, string, string)>();

        [Newtonsoft.Json.JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}

/*
 * Defines the request and reply for a farm's field sharing permissions. The request names a farm.
 * The reply lists the farms fields can be shared with and, for each field, its details plus the
 * farms currently sharing it, using the same farm type in both lists. A wrapper pairs the reply
 * with an error flag and message, and every list starts empty rather than null.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync {

    public class GetFarmFieldSharingPermissionsResult
    {
        public bool Errors;
        public ServerSync_GetFarmFieldSharingPermissionsResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetFarmFieldSharingPermissionsRequest_V1
    {
        [JsonProperty]
        public System.Guid FarmID { get; set; }

        public ServerSync_GetFarmFieldSharingPermissionsRequest_V1()
        {
            FarmID = Guid.Empty;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetFarmFieldSharingPermissionsResult_V1
    {
        [JsonProperty]
        public List<ServerSync_GetFarmFieldSharingPermissions_Farm_V1> FarmsToShareWith { get; set; }

        [JsonProperty]
        public List<ServerSync_GetFarmFieldSharingPermissions_Field_V1> FarmFields { get; set; }


        /// <summary>
        /// Lists start empty, so a reply with no entries still enumerates without a null check. By
        /// default Json.NET adds incoming items to these existing lists.
        /// </summary>
        public ServerSync_GetFarmFieldSharingPermissionsResult_V1()
        {
            FarmsToShareWith = new List<ServerSync_GetFarmFieldSharingPermissions_Farm_V1>();
            FarmFields = new List<ServerSync_GetFarmFieldSharingPermissions_Field_V1>();
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetFarmFieldSharingPermissions_Farm_V1
    {
        [JsonProperty]
        public System.Guid FarmID { get; set; }
        [JsonProperty]
        public string FarmName { get; set; }

        /// <summary>
        /// There is no parameterless constructor, so Json.NET deserializes through this one,
        /// matching farmID and farmName to the JSON property names without regard to case.
        /// </summary>
        public ServerSync_GetFarmFieldSharingPermissions_Farm_V1(Guid farmID, string farmName)
        {
            FarmID = farmID;
            FarmName = farmName;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetFarmFieldSharingPermissions_Field_V1
    {
        //The field details
        [JsonProperty]
        public System.Guid FieldID { get; set; }
        [JsonProperty]
        public string FieldName { get; set; }
        [JsonProperty]
        public double AcresGPS { get; set; }
        [JsonProperty]
        public double AcresNominal { get; set; }
        [JsonProperty]
        public string LandLocation { get; set; }
        //Farms that are current shared
        [JsonProperty]
        public List<ServerSync_GetFarmFieldSharingPermissions_Farm_V1> FarmsSharingField { get; set; }


        public ServerSync_GetFarmFieldSharingPermissions_Field_V1()
        {
            FieldID = Guid.Empty;
            FieldName = "";
            FarmsSharingField = new List<ServerSync_GetFarmFieldSharingPermissions_Farm_V1>();
            AcresGPS = 0;
            AcresNominal = 0;
            LandLocation = "";
        }
    }
}

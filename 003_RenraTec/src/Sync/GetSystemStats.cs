/*
 * Requests yearly system statistics from the server and holds the reply: usage counters over
 * several recent periods plus one entry per crop year. The request's year defaults to the current
 * UTC year. Every counter starts at zero, so a member the reply omits reads as 0.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Stats about the server/CropRecords system.
    /// </summary>
    public class GetSystemStatsResult
    {
        public bool Errors;
        /// <summary>
        /// No initializer, so it is null until the server reply is assigned.
        /// </summary>
        public ServerSync_GetSystemStatsResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetSystemStatsRequest_V1
    {
        /// <summary>
        /// Uses UtcNow, so near New Year the default can differ from the local calendar year.
        /// </summary>
        public ServerSync_GetSystemStatsRequest_V1() { Year = DateTime.UtcNow.Year; }
        [JsonProperty]
        public int Year { get; set; }
    }

    /// <summary>
    /// Gets the system stats
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetSystemStatsResult_V1
    {
        public ServerSync_GetSystemStatsResult_V1()
        {
            //Set counters to zero
            TotalFileSyncFileBytes = 0;
            NumberOfActiveUsers = 0;
            DevicesSynchedInLastDay = 0;
            DevicesSynchedInLastWeek = 0;
            DevicesSynchedInLastDay = 0;
            DevicesSynchedInLastMonth = 0;
            NumberOfUsersInLastMonth = 0;
            DevicesSynchedInLast3Months = 0;
            iOSDevicesSynchedInLast3Months = 0;
            androidDevicesSynchedInLast3Months = 0;
            windowsDevicesSynchedInLast3Months = 0;
            NumberOfUsersInLast3Months = 0;
            DevicesSynchedInLastYear = 0;
            iOSDevicesSynchedInLastYear = 0;
            androidDevicesSynchedInLastYear = 0;
            windowsDevicesSynchedInLastYear = 0;
            NumberOfUsersInLastYear = 0;
            // The only non-numeric member; creating it here keeps CropYearStats non-null for a
            // reply with no crop-year entries.
            CropYearStats = new List<ServerSync_GetSystemStatsResult_CropYear_V1>();
        }
        /// <summary>
        /// Byte count held in a long, so totals past about 2 GB fit without overflow.
        /// </summary>
        [JsonProperty]
        public long TotalFileSyncFileBytes { get; set; }
        [JsonProperty]
        public long NumberOfActiveUsers { get; set; }
        /// <summary>
        /// Period counters are independent longs; nothing here keeps the week count at or above the
        /// day count.
        /// </summary>
        [JsonProperty]
        public long DevicesSynchedInLastDay { get; set; }
        [JsonProperty]
        public long DevicesSynchedInLastWeek { get; set; }
        [JsonProperty]
        public long DevicesSynchedInLastMonth { get; set; }
        [JsonProperty]
        public long NumberOfUsersInLastMonth { get; set; }
        /// <summary>
        /// From here the counters cover the last 3 months and the last year, each with per-platform
        /// device counts beside the total; the code does not tie the platform counts to the total.
        /// </summary>
        [JsonProperty]
        public long DevicesSynchedInLast3Months { get; set; }
        [JsonProperty]
        public long iOSDevicesSynchedInLast3Months { get; set; }
        [JsonProperty]
        public long androidDevicesSynchedInLast3Months { get; set; }
        [JsonProperty]
        public long windowsDevicesSynchedInLast3Months { get; set; }
        [JsonProperty]
        public long NumberOfUsersInLast3Months { get; set; }
        [JsonProperty]
        public long DevicesSynchedInLastYear { get; set; }
        [JsonProperty]
        public long iOSDevicesSynchedInLastYear { get; set; }
        [JsonProperty]
        public long androidDevicesSynchedInLastYear { get; set; }
        [JsonProperty]
        public long windowsDevicesSynchedInLastYear { get; set; }
        [JsonProperty]
        public long NumberOfUsersInLastYear { get; set; }
        [JsonProperty]
        public List<ServerSync_GetSystemStatsResult_CropYear_V1> CropYearStats { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetSystemStatsResult_CropYear_V1
    {
        public ServerSync_GetSystemStatsResult_CropYear_V1()
        {
            // Every value starts at 0, so an entry the server sent without CropYear reports year
            // 0.
            CropYear = 0;
            TotalFarms = 0;
            TotalFields = 0;
            // TotalAcres is a long, so it carries whole acres only.
            TotalAcres = 0;
        }

        /// <summary>
        /// The crop year for this sub stat (Eg. 2018)
        /// </summary>
        [JsonProperty]
        public int CropYear { get; set; }

        /// <summary>
        /// Total farms created for the year
        /// </summary>
        [JsonProperty]
        public long TotalFarms { get; set; }

        /// <summary>
        /// Total fields created for the year
        /// </summary>
        [JsonProperty]
        public long TotalFields { get; set; }

        /// <summary>
        /// Total acres created for the year
        /// </summary>
        [JsonProperty]
        public long TotalAcres { get; set; }
    }
}

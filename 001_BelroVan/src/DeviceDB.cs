/*
 * Marked obsolete; it holds per-device registration state and last sync times as strings, keyed by
 * deviceID.
 */
using SQLite;
using System;

namespace BelroVan
{
    [Obsolete]
    public class DeviceDB
    {
        [PrimaryKey]
        public string deviceID { get; set; } 
        public int haveRegister { get; set; } 
        public string lastSyncTime { get; set; } 
        public string lastSyncTimeGeneralInformation { get; set; } 
    }
}

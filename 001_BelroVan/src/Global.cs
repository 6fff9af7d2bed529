using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

using MiveNex;


using SQLite;
using RenraTec.GIS;
using RenraTec.Models;
namespace BelroVan
{
    public static class Global
    {
        public static string version { get; set; }
        public static bool firstHome { get; set; }
        public static string platform { get; set; }

        public static NavigationState navigationState;

        public static SQLiteConnection dbGlobal { get; set; }

        public static string dataDirectory { get; set; }
        public static string dataUnitTestDirectory { get; set; }

        public static string ClientDeviceDescription = "Test2";
        public static string MiveNexKey = "crWebAppClient";

        public static CRAppLogger2 Logger { get; set; }

        public static ICRTimeZone_Manager TimeZone_Manager { get; set; }

        public static ICRFireBase CRFireBase { get; set; }

        public static ICRGPSLocation_Factory CRGPSLocation_Factory { get; set; }
        public static ICRGPSLocationListener_Factory CRGPSLocationListener_Factory { get; set; }

        public static ICRJpg_Factory CRJpg_Factory { get; set; }

        public static ICROverlayImage_Factory CROverlayImage_Factory { get; set; }

        public static CropRecordsConnection cropRecordsConnection { get; set; }

        public static GlobalFlags Flags { get; set; } = new GlobalFlags();

        public static bool DebugGoogleMapsSAProblem { get; set; } = false;

        public static FileLauncher FileLauncher { get; set; }
        public static string TemporaryImageFolder { get; set; }

        public static string TempDirectory = "";
        public static string TempDirectoryRelative = "";

        public static string DebugFilePath = "";

        public static string UniqueDeviceID = "";

        public static string UniqueDeviceIDPath = "";

        public static string CallProvider { get; set; } = "Agora";
    }

    public class GlobalFlags
    {
        public bool IsDebug
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }

        public bool InDepthSQLiteDebug { get; set; } = false;

        public bool EnableFirebase { get; set; }

        public bool EnableMessaging { get; set; }

        public bool EnableLogin2 { get; set; } = false;

        public bool EnableFileSyncGetLocalChangesDiagnostics { get; set; } = false;

        public bool EnableSoilSamplePointsDiagnostics { get; set; } = true;
    }
}

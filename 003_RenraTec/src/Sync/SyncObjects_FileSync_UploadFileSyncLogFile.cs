using Newtonsoft.Json;


namespace RenraTec.Sync
{


    /// <summary>
    /// This object represents the ret value of the FileSync_UploadFileSyncLogFile service method from our file sync api controller
    /// </summary>
    public class UploadFileSyncLogFileResultStruct
    {
        public string UploadFileSyncLogFileResult = "";
    }



    /// <summary>
    /// This class represents the log file that is automatically uploaded to our server
    /// </summary>
    public class ErrorLogTemplate2
    {
        public string logfiletext = "";
    }
}

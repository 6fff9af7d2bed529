using Newtonsoft.Json;


namespace RenraTec.Sync
{


    /// <summary>
    /// This object represents the ret value of the Log_UploadLogFile service method from our api controller
    /// </summary>
    public class UploadLogFileResultStruct
    {
        public string UploadLogFileResult = "";
    }



    /// <summary>
    /// This class represents the log file that is automatically uploaded to our server
    /// </summary>
    public class ErrorLogTemplate
    {
        public string logfiletext = "";
    }
}

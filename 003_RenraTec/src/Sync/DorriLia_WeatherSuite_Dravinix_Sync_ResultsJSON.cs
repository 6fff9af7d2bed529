/*
 * Client-side wrappers for the V1 and V2 Dravinix weather station upload replies, each pairing an
 * Errors flag and message with the matching server result, which is null until assigned.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class Dravinix_UploadWeatherStationConfigurationDetails_Result_V01
    {
        public bool Errors = false;
        public ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1 Result;
        public string ErrorMessage = "";
    }

    public class Dravinix_UploadWeatherStationConfigurationDetails_Result_V02
    {
        public bool Errors = false;
        public ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V2 Result;
        public string ErrorMessage = "";
    }
}

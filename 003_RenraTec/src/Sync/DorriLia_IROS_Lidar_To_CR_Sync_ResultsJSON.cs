/*
 * Wrappers that pair an Errors flag and message with the V1 or V2 lidar tile server reply; Result
 * is null until assigned.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class Lidar_GetLidarTilesGivenWKT_Result
    {
        public bool Errors = false;
        public ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V1 Result;
        public string ErrorMessage = "";
    }

    public class Lidar_GetLidarTilesGivenWKT_V2_Result
    {
        public bool Errors = false;
        public ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V2 Result;
        public string ErrorMessage = "";
    }


}

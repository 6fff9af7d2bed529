/*
 * Wraps the soil test sample name result with an error flag and message; Result stays null until
 * set.
 */
namespace RenraTec.Sync
{
    public class GetSoilTestSampleNamesForAllFarmsResult
    {
        public bool Errors = false;
        public ServerSync_GetSoilTestSampleNamesForAllFarmsResult_V1 Result = null;
        public string ErrorMessage = "";
    }
}

/*
 * Wraps a configurations result with an error flag and message; Result stays null until something
 * assigns it.
 */
namespace RenraTec.Sync
{
    public class Combyne_GetAllConfigurations_Result
    {
        public bool Errors = false;
        public ServerSync_Combyne_GetAllConfigurations_Result_V1 Result = null;
        public string ErrorMessage = "";
    }
}

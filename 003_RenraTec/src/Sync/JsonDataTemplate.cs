/*
 * Holds one string field, jsondata, which starts as an empty string.
 */
namespace RenraTec.Sync
{
    public class JsonDataTemplate
    {
        public string jsondata = "";
    }
}

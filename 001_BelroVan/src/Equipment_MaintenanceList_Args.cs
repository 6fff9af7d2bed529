/*
 * Carries the ID of the equipment whose maintenance history is listed.
 */
namespace BelroVan
{
    public class Equipment_MaintenanceList_Args
    {
        public string equipmentID
        {
            get;
            set;
        }
    }
}

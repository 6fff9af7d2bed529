/*
 * Carries the ID of the equipment whose fuel history is listed.
 */
namespace BelroVan
{
    public class Equipment_FuelList_Args
    {
        public string equipmentID
        {
            get;
            set;
        }
    }
}

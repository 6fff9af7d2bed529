/*
 * Carries the equipment record for the view-only equipment screen.
 */
namespace BelroVan
{
    public class Equipment_ViewOnly_Args
    {
        public EquipmentDB equipmentDB
        {
            get;
            set;
        }
    }
}

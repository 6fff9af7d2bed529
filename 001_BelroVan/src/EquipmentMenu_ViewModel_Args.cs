/*
 * Argument type for the equipment menu; it carries no data.
 */
namespace BelroVan
{
    public class EquipmentMenu_ViewModel_Args
    {
    }
}

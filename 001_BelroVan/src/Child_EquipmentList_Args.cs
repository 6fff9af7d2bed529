/*
 * Carries the child operation that Child_EquipmentList_ViewModel is opened for.
 */
namespace BelroVan
{
    public class Child_EquipmentList_Args
    {
        public ChildOperations childOperation
        {
            get;
            set;
        }
    }
}

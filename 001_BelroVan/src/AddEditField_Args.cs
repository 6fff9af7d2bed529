/*
 * Carries a field record and an add-or-edit flag into AddEditField_ViewModel.
 */
namespace BelroVan
{
    public class AddEditField_Args
    {
        public FieldDB fieldDB { get; set; }
        public bool addingNewField { get; set; }
    }
}

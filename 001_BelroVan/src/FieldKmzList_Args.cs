/*
 * Carries the field and farm whose KMZ files FieldKmzList_ViewModel lists.
 */
namespace BelroVan
{
    public class FieldKmzList_Args
    {
        public FieldDB fieldDB { get; set; }
        public FarmDB farmDB { get; set; }
    }
}

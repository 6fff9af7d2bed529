/*
 * Carries the GenericMap_ViewModel that the layers view model works with.
 */
namespace BelroVan
{
    public class GenericMap_Layers_ViewModel_Args
    {
        public GenericMap_ViewModel GenericMapViewModel { get; set; }
    }
}


/*
 * Carries the plant stand observation object and an administrator flag into the crop planting
 * selection screen.
 */
namespace BelroVan
{
    public class SelectPlantStandCropPlantings_ViewModel_Args
    {
        public PlantStandObservationObject plantStandObservationObject { get; set; }
        public bool IsAdministrator { get; set; }

        public SelectPlantStandCropPlantings_ViewModel_Args()
        {
        }
    }
}

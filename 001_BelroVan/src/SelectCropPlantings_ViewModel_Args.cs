using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
    /// Arguments for the Select Crop Plantings screen.
    /// </summary>
    public class SelectCropPlantings_ViewModel_Args
    {
        /// <summary>
        /// Receives the chosen planting's field, farm, varieties and IDs when a cell is pressed.
        /// </summary>
        public WeedObservationObject weedObservationObject { get; set; }

        public bool IsAdministrator { get; set; }

        /// <summary>
        /// Invoked on every cell press before going back, even if nothing was chosen.
        /// </summary>
        public FieldScoutingCallback callback { get; set; }
    }
}

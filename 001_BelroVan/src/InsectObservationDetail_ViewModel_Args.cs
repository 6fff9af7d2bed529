/*
 * A plain set of properties for the insect observation detail screen: a weed observation object,
 * an insect detail record, a crop ID list and a callback.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
	/// Arguments for the Insect Observation Detail screen.
    /// </summary>
    public class InsectObservationDetail_ViewModel_Args
    {
        public WeedObservationObject weedObservationObject { get; set; }
        public InsectObservationDetailDB insectObservationDetailDB { get; set; }
        public List<string> cropIDList { get; set; }
        public FieldScoutingCallback callback { get; set; }
    }
}

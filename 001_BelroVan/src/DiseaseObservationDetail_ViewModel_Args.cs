/*
 * A plain set of properties for the disease observation detail screen: a weed observation object,
 * a disease detail record, a crop ID list and a callback.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
    /// Arguments for the Disease Observation Detail screen.
    /// </summary>
    public class DiseaseObservationDetail_ViewModel_Args
    {
        public WeedObservationObject weedObservationObject { get; set; }
        public DiseaseObservationDetailDB diseaseObservationDetailDB { get; set; }
        public List<string> cropIDList { get; set; }
        public FieldScoutingCallback callback { get; set; }
    }
}

/*
 * A plain set of properties for the crop health observation detail screen: a weed observation
 * object, a crop health detail record, a crop ID list and a callback, with no logic.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
	/// Arguments for the CropHealth Observation Detail screen.
    /// </summary>
    public class CropHealthObservationDetail_ViewModel_Args
    {
        public WeedObservationObject weedObservationObject { get; set; }
        public CropHealthObservationDetailDB cropHealthObservationDetailDB { get; set; }
        public List<string> cropIDList { get; set; }
        public FieldScoutingCallback callback { get; set; }
    }
}

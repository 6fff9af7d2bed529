/*
 * Carries the observation that VRZoneObservationViewOnly_ViewModel displays.
 */
namespace BelroVan
{
    public class VRZoneObservation_ViewOnly_Args
    {
        public VRZoneObservationDB vrZoneObservationDB { get; set; }
    }
}

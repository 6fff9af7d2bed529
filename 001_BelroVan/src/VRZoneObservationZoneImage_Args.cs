/*
 * Carries an observation and a list of zone image IDs to VRZoneObservationZoneImage_ViewModel.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class VRZoneObservationZoneImage_Args
    {
        public List<string> zoneImageList;
        public VRZoneObservationDB vrZoneObservationDB;
    }
}

/*
 * Result holders pair one bounds object with lists of ground overlay wrappers; the plural variant
 * adds screen overlay wrappers.
 */
using System.Collections.Generic;
using RenraTec.GIS;
using RenraTec.Models;

namespace BelroVan
{
    public class CRMapView_AddOverlayResult
    {
        /// <summary>
        /// Every field starts as a new object, so callers can add to it without a null check.
        /// </summary>
        public CRLatLonBounds Bounds = new CRLatLonBounds();

        public List<GroundOverlay_Wrapper> GroundOverlays = new List<GroundOverlay_Wrapper>();
    }

    public class CRMapView_AddOverlaysResult
    {
        public CRLatLonBounds Bounds = new CRLatLonBounds();

        public List<GroundOverlay_Wrapper> GroundOverlays = new List<GroundOverlay_Wrapper>();

        public List<ScreenOverlay_Wrapper> ScreenOverlays = new List<ScreenOverlay_Wrapper>();
    }
}

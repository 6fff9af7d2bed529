/*
 * Legend types for Surfer grids, numbered from 0 in order. The first fourteen share names with the
 * multi-KMZ Legends enum.
 */
namespace RenraTec.GIS.SurferGrid
{
    public enum GridLegendType
    {
        SYBEBEX_MAP,
        Electrical_Conductivity,
        LandMapR,
        Elevation,
        Hills,
        Depressions,
        FlowAccumulation,
        Slope,
        Aspect,
        TopographicalFeatures,
        Watershed,
        FiveMarkingsBlackAndWhite,
        ThreeMarkingsWhiteBorder,
        FiveMarkingsRainbow,
        Desert
    }
}

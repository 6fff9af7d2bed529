/*
 * Legends for multi-KMZ export. The first fourteen members match GridLegendType in name and order,
 * so a numeric cast between the two holds only up to FiveMarkingsRainbow (13). At 14, this enum
 * has BayMap3Markings where GridLegendType has Desert.
 */
namespace RenraTec.GIS.MultiKMZExport
{
    public enum Legends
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
        BayMap3Markings,
        OMWhiteToBlack5MarkingsWhiteBorderLowMedHigh,
        BayMap3MarkingsLowMedHigh,
        FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations,
        FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations,
        BayMap3MarkingsContinuous,
        ElevenMarkingsRainbow,
        SWATCAM10Zones
    }
}

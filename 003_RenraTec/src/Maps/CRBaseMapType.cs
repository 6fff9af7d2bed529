/*
 * Base map choices; None is 0, so an unset value reads as None.
 */
namespace RenraTec.Maps
{
    public enum CRBaseMapType
    {
        None,
        GoogleSatellite,
        GoogleStreetMap,
        Naip,
        WelteToLandSat,
        SatelliteOrDefault,
        WelteTo
    }
}

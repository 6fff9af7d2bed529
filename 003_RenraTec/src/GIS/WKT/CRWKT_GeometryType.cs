/*
 * Well-known-text geometry kinds. Undefined is 0, so an unset field reads as Undefined rather than
 * as any real geometry. Members are numbered in listed order, so inserting one shifts the later
 * stored values.
 */
namespace RenraTec.GIS.WKT
{
    public enum CRWKT_GeometryType
    {
        Undefined,
        Geometry,
        Point,
        LineString,
        Polygon,
        MultiPoint,
        MultiLineString,
        MultiPolygon,
        GeometryCollection,
        CircularString,
        CompoundCurve,
        MultiCurve,
        MultiSurface,
        Curve,
        Surface,
        PolyhedralSurface,
        TIN,
        Triangle,
        Circle,
        GeodesicString,
        EllipticalCurve,
        NurbsCurve,
        Clothoid,
        SpiralCurve,
        CompoundSurface,
        BrepSolid,
        AffinePlacement
    }
}

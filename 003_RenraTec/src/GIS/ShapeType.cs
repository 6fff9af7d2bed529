/*
 * Shape kinds with fixed numeric codes, so a stored integer casts straight to a member. A code
 * with no member, such as 2, still casts but matches nothing.
 */
namespace RenraTec.GIS
{
    public enum ShapeType
    {
        Null = 0,
        Point = 1,
        PolyLine = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 11,
        PolyLineZ = 13,
        MultiPointZ = 18,
        PointM = 21,
        PolyLineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
        MultiPatch = 31
    }
}

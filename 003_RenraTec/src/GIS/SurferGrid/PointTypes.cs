/*
 * Point kinds; Rectangle is 0, so an unset value reads as Rectangle.
 */
namespace RenraTec.GIS.SurferGrid
{
    public enum PointTypes
    {
        Rectangle,
        Point,
        UniqueTestPoint
    }
}
